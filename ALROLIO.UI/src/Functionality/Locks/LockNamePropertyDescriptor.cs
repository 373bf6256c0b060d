namespace ALROLIO.UI.Functionality.Locks
{
  using System;
  using System.ComponentModel;
  using ALROLIO.Dal.Entities;

  /// <summary>
  /// Lock Name Property Descriptor
  /// </summary>
  internal class LockNamePropertyDescriptor : PropertyDescriptor
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LockNamePropertyDescriptor" /> class.
    /// </summary>
    public LockNamePropertyDescriptor(string columnName) : base(columnName, new Attribute[0])
    {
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
      return false;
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
      // This descriptor only handles Lock rows; other row types make GetValue and SetValue throw.
      get { return typeof(Dal.Entities.Lock); }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="component">Component.</param>
    /// <returns>Value.</returns>
    public override Object GetValue(Object component)
    {
      // The "is" test also rejects a null component before the cast result is used.
      Dal.Entities.Lock lockRecord = component as Dal.Entities.Lock;
      if (!(component is Dal.Entities.Lock))
      {
        throw new InvalidOperationException("UserNamePropertyDescriptor: Unexpected type of entity");
      }

      return lockRecord.Name;
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether this property is read-only.
    /// </summary>
    /// <returns>
    /// true if the property is read-only; otherwise, false.
    /// </returns>
    public override bool IsReadOnly
    {
      // Lock names are shown but not edited in the grid.
      get { return true; }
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
      this.SetValue(component, string.Empty);
    }

    /// <summary>
    /// When overridden in a derived class, sets the value of the component to a different value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be set.</param>
    /// <param name="value">The new value.</param>
    public override void SetValue(Object component, Object value)
    {
      Dal.Entities.Lock lockRecord = component as Dal.Entities.Lock;
      if (!(component is Dal.Entities.Lock))
      {
        throw new InvalidOperationException("UserNamePropertyDescriptor: Unexpected type of entity");
      }

      // A null value is stored as an empty string, so Name is never set to null from here.
      if (value == null)
      {
        value = string.Empty;
      }

      // Unlike the other name descriptors, this one has no model, so no change notification is
      // raised after the write.
      lockRecord.Name = value.ToString();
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
