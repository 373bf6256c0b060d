namespace ALROLIO.UI.Functionality.PropertyDescriptors
{
  using System;
  using System.ComponentModel;
  using ALROLIO.Dal.Common;
  using ALROLIO.Dal.Entities;
  using ALROLIO.UI.Functionality.Locks;

  /// <summary>
  /// User To Lock Relation Property Descriptor
  /// </summary>
  internal class UserToLockRelationPropertyDescriptor<TRow, TColumn, TCell>: PropertyDescriptor
    where TRow : class, IEntityBase
    where TColumn : class, IEntityBase
  {
    /// <summary>
    /// Every read and write is delegated to this model, which the constructor requires.
    /// </summary>
    private IUserToLocksModel _model;
    /// <summary>
    /// The column entity is not null-checked here, unlike in the group/lock descriptor.
    /// </summary>
    private TColumn _related;
    /// <summary>
    /// False when rows are users and columns are locks; true for the reverse layout.
    /// </summary>
    private bool _inverted;
    /// <summary>
    /// When true, cells show the model's aggregated relations and cannot be written.
    /// </summary>
    private bool _multiRelationMode;
    /// <summary>
    /// Exposed as IsReadOnly, so one class serves both editable and view-only grids.
    /// </summary>
    private bool _readOnly;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserToLockRelationPropertyDescriptor{TRow, TColumn, TCell}" /> class.
    /// </summary>
    public UserToLockRelationPropertyDescriptor(
      IUserToLocksModel model, 
      string columnName, 
      TColumn related, 
      bool multiRelationsMode, 
      bool readOnly) : base(columnName, new Attribute[0])
    {
      if (model == null)
      {
        throw new ArgumentNullException();
      }

      _model = model;

      // Only user/lock pairings are accepted; any other pair of type arguments throws here.
      if (typeof(TRow) == typeof(User) && typeof(TColumn) == typeof(Lock))
      {
        _inverted = false;
      }
      else if (typeof(TRow) == typeof(Lock) && typeof(TColumn) == typeof(User))
      {
        _inverted = true;
      }
      else
      {
        throw new InvalidOperationException("UserToLockRelationPropertyDescriptor. Invalid data types combination");
      }

      _related = related;
      _multiRelationMode = multiRelationsMode;
      _readOnly = readOnly;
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
      TRow inputEntity = component as TRow;
      if (inputEntity == null)
      {
        throw new InvalidOperationException("UserToLockRelationPropertyDescriptor: Unexpected type of entity");
      }

      // The result stays an object because its shape depends on the mode; the grid reads it as
      // TCell.
      object relationValue = null;
      // Single mode reads only the direct user-to-lock relation; multi mode asks for all relations
      // between the pair.
      if (_multiRelationMode == false)
      {
        // The model always takes the user first and the lock second.
        if (_inverted == false)
        {
          relationValue = _model.GetUserToLockDirectRelation(inputEntity as User, _related as Lock);
        }
        else
        {
          relationValue = _model.GetUserToLockDirectRelation(_related as User, inputEntity as Lock);
        }
      }
      else
      {
        if (_inverted == false)
        {
          relationValue = _model.GetUserToLockRelations(inputEntity as User, _related as Lock);
        }
        else
        {
          relationValue = _model.GetUserToLockRelations(_related as User, inputEntity as Lock);
        }
      }

      return relationValue;
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether this property is read-only.
    /// </summary>
    /// <returns>
    /// true if the property is read-only; otherwise, false.
    /// </returns>
    public override bool IsReadOnly
    {
      get { return _readOnly; }
    }

    /// <summary>
    /// When overridden in a derived class, gets the type of the property.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Type"/> that represents the type of the property.
    /// </returns>
    public override Type PropertyType
    {
      // The cell type is chosen by the caller through TCell, because the value returned depends on
      // the mode.
      get { return typeof(TCell); }
    }

    /// <summary>
    /// When overridden in a derived class, resets the value for this property of the component to the default value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be reset 
    /// to the default value.</param>
    public override void ResetValue(Object component)
    {
      SetValue(component, null);
    }

    /// <summary>
    /// When overridden in a derived class, sets the value of the component to a different value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be set.</param>
    /// <param name="value">The new value.</param>
    public override void SetValue(Object component, Object value)
    {
      TRow inputEntity = component as TRow;
      if (inputEntity == null)
      {
        throw new InvalidOperationException("UserToLockRelationPropertyDescriptor: Unexpected type of entity");
      }

      // Multi-relation cells are view-only, so any write in that mode throws before the model is
      // touched.
      if (_multiRelationMode == true)
      {
        throw new NotSupportedException("UserToLockRelationPropertyDescriptor: Any modifications of value are not supported for 'Multi Relation'-mode");
      }

      if (value == null)
      {
        value = default(UserToGroupRelationType);
      }

      // The value is unboxed directly, so it must already be a boxed UserToGroupRelationType;
      // other types throw InvalidCastException.
      UserToGroupRelationType newValue = (UserToGroupRelationType)value;

      // The same argument order as GetValue: user first, lock second.
      if (_inverted == false)
      {
        _model.ChangeUserToLockRelation(inputEntity as User, _related as Lock, newValue);
      }
      else
      {
        _model.ChangeUserToLockRelation(_related as User, inputEntity as Lock, newValue);
      }

      // The notification follows the model change, so the refreshed cell reads the new relation.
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
