namespace ALROLIO.UI.Functionality.PropertyDescriptors
{
  using System;
  using System.ComponentModel;
  using ALROLIO.Dal.Entities;
  using ALROLIO.UI.Common;

  /// <summary>
  /// Group Name Property Descriptor
  /// </summary>
  internal class GroupNamePropertyDescriptor : PropertyDescriptor
  {
    /// <summary>
    /// Only used to raise change notifications after an edit; the constructor ensures it is never
    /// null.
    /// </summary>
    private ViewModel _model;

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupNamePropertyDescriptor" /> class.
    /// </summary>
    public GroupNamePropertyDescriptor(ViewModel model, string columnName) : base(columnName, new Attribute[0])
    {
      // The model is required up front so that SetValue can always notify it without a null check.
      if (model == null)
      {
        throw new ArgumentNullException();
      }

      _model = model;
    }

    /// <summary>
    /// When overridden in a derived class, returns whether resetting an object changes its value.
    /// </summary>
    /// <param name="component">The component to test for reset capability.</param>
    /// <returns>
    /// true if resetting the component changes its value; otherwise, false.
    /// </returns>
    public override bool CanResetValue(object component)
    {
      // The grid may offer a reset, which ResetValue turns into writing an empty name.
      return true;
    }

    /// <summary>
    /// When overridden in a derived class, gets the type of the component this property is bound to.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Type"/> that represents the type of component this property is bound to.
    /// When the <see cref="M:System.ComponentModel.PropertyDescriptor.GetValue(System.Object)"/> or 
    /// <see cref="M:System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object)"/> 
    /// methods are invoked, the object specified might be an instance of this type.
    /// </returns>
    public override Type ComponentType
    {
      // This descriptor only reads and writes Group rows; other row types make GetValue and
      // SetValue throw.
      get { return typeof(Group); }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="component">Component.</param>
    /// <returns>Value.</returns>
    public override Object GetValue(Object component)
    {
      // The "as" cast is paired with an "is" test, so a null component also fails the test and
      // throws instead of dereferencing null.
      Group group = component as Group;
      if (!(component is Group))
      {
        throw new InvalidOperationException("GroupNamePropertyDescriptor: Unexpected type of entity");
      }

      // The name is returned as stored, so a null name reaches the grid as null.
      return group.Name;
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether this property is read-only.
    /// </summary>
    /// <returns>
    /// true if the property is read-only; otherwise, false.
    /// </returns>
    public override bool IsReadOnly
    {
      // Group names are editable in the grid, unlike user and lock names, whose descriptors are
      // read-only.
      get { return false; }
    }

    /// <summary>
    /// When overridden in a derived class, gets the type of the property.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Type"/> that represents the type of the property.
    /// </returns>
    public override Type PropertyType
    {
      get { return typeof(string); }
    }

    /// <summary>
    /// When overridden in a derived class, resets the value for this property of the component to the default value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be reset 
    /// to the default value.</param>
    public override void ResetValue(Object component)
    {
      // A reset goes through SetValue so that the model still receives the change notification.
      this.SetValue(component, string.Empty);
    }

    /// <summary>
    /// When overridden in a derived class, sets the value of the component to a different value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be set.</param>
    /// <param name="value">The new value.</param>
    public override void SetValue(Object component, Object value)
    {
      Group group = component as Group;
      if (!(component is Group))
      {
        throw new InvalidOperationException("GroupNamePropertyDescriptor: Unexpected type of entity");
      }

      // A cleared cell arrives as null; it is stored as an empty string, so Name is never set to
      // null from here.
      if (value == null)
      {
        value = string.Empty;
      }

      // Any value is turned into text with ToString, so a non-string value stores its text form.
      group.Name = value.ToString();

      // The model is told only after the name has been written, so listeners read the new value.
      _model.OnPropertyChanged(this);
    }

    /// <summary>
    /// When overridden in a derived class, determines a value indicating whether the value of 
    /// this property needs to be persisted.
    /// </summary>
    /// <param name="component">The component with the property to be examined for persistence.
    /// </param>
    /// <returns>
    /// true if the property should be persisted; otherwise, false.
    /// </returns>
    public override Boolean ShouldSerializeValue(Object component)
    {
      // Returning false keeps this computed column out of any designer serialization.
      return false;
    }
  }
}
