namespace ALROLIO.UI.Functionality.PropertyDescriptors
{
  using System;
  using System.ComponentModel;
  using ALROLIO.Dal.Common;
  using ALROLIO.Dal.Entities;
  using ALROLIO.UI.Functionality.Users;

  /// <summary>
  /// User To Group Relation Property Descriptor
  /// </summary>
  internal class UserToGroupRelationDescription<TRow, TColumn> : PropertyDescriptor
    where TRow : class, IEntityBase
    where TColumn: class, IEntityBase
  {
    /// <summary>
    /// Stores relation types and receives change notifications; the constructor requires it.
    /// </summary>
    private UserToGroupAssociationViewModel _model;
    private TColumn _related;
    /// <summary>
    /// False for user rows with group columns; true for group rows with user columns.
    /// </summary>
    private bool _inverted;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserToGroupRelationDescription{TRow, TColumn}" /> class.
    /// </summary>
    public UserToGroupRelationDescription(UserToGroupAssociationViewModel model, string columnName, TColumn column)
      : base(columnName, new Attribute[0])
    {
      if (model == null)
      {
        throw new ArgumentNullException();
      }

      // Only user/group pairings are accepted; any other pair of type arguments throws here.
      if (typeof(TRow) == typeof(User) && typeof(TColumn) == typeof(Group))
      {
        _inverted = false;
      }
      else if (typeof(TRow) == typeof(Group) && typeof(TColumn) == typeof(User))
      {
        _inverted = true;
      }
      else
      {
        throw new InvalidOperationException("UserToLockRelationPropertyDescriptor. Invalid data types combination");
      }

      // The column entity is not null-checked; it is passed straight to the model on every cell
      // access.
      _related = column;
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
      get { return typeof(TRow); }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="component">Component.</param>
    /// <returns>Value.</returns>
    public override Object GetValue(Object component)
    {
      // There is no type check here; because of the "as" casts, a component of another type
      // reaches the model as null.
      UserToGroupRelationType relationType;

      // The model always takes the user first and the group first-second order: user, then group.
      if (_inverted == false)
      {
        relationType = _model.GetUserToGroupRelationType(component as User, _related as Group);
      }
      else
      {
        relationType = _model.GetUserToGroupRelationType(_related as User, component as Group);
      } 

      return relationType;
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether this property is read-only.
    /// </summary>
    /// <returns>
    /// true if the property is read-only; otherwise, false.
    /// </returns>
    public override bool IsReadOnly
    {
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
      // Cells hold the relation type enum rather than a checkbox value, so more than two states
      // can be shown.
      get { return typeof(UserToGroupRelationType); }
    }

    /// <summary>
    /// When overridden in a derived class, resets the value for this property of the component to the default value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be reset 
    /// to the default value.</param>
    public override void ResetValue(Object component)
    {
      // A reset sets the no-relation value through SetValue, so the model is also notified.
      SetValue(component, UserToGroupRelationType.NorelationExists);
    }

    /// <summary>
    /// When overridden in a derived class, sets the value of the component to a different value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be set.</param>
    /// <param name="value">The new value.</param>
    public override void SetValue(Object component, Object value)
    {
      // The value is unboxed directly to UserToGroupRelationType; null or another type throws
      // before the model is changed.
      if (_inverted == false)
      {
        _model.SetUserToGroupRelation(component as User, _related as Group, (UserToGroupRelationType)value);
        _model.OnPropertyChanged(this);
      }
      else
      {
        _model.SetUserToGroupRelation(_related as User, component as Group, (UserToGroupRelationType)value);
        _model.OnPropertyChanged(this);
      }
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
      return false;
    }
  }
}
