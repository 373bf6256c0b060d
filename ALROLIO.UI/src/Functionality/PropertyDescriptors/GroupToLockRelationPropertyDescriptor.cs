namespace ALROLIO.UI.Functionality.PropertyDescriptors
{
  using System;
  using System.ComponentModel;
  using ALROLIO.Dal.Common;
  using ALROLIO.Dal.Entities;
  using ALROLIO.UI.Functionality.Locks;

  /// <summary>
  /// Group To Lock Relation Property Descriptor
  /// </summary>
  internal class GroupToLockRelationPropertyDescriptor<TRow, TColumn> : PropertyDescriptor
    where TRow : class, IEntityBase
    where TColumn : class, IEntityBase
  {
    /// <summary>
    /// Holds the relation data; every read and write of a cell is delegated to it.
    /// </summary>
    private GroupsViewModel _model;
    /// <summary>
    /// The entity that this column stands for; each row is checked against it.
    /// </summary>
    private TColumn _related;
    /// <summary>
    /// False when rows are groups and columns are locks; true when rows are locks and columns are
    /// groups.
    /// </summary>
    private bool _inverted;

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupToLockRelationPropertyDescriptor{TRow, TColumn}" /> class.
    /// </summary>
    public GroupToLockRelationPropertyDescriptor(GroupsViewModel model, string columnName, TColumn related) : base(columnName, new Attribute[0])
    {
      // Both the model and the column entity are required, because every cell access uses them.
      if (model == null || related == null)
      {
        throw new ArgumentNullException();
      }

      // Only the group/lock pairing is accepted, in either orientation; any other pair of type
      // arguments throws here, so GetValue and SetValue can rely on one of the two shapes.
      if (typeof(TRow) == typeof(Group) && typeof(TColumn) == typeof(Dal.Entities.Lock))
      {
        // Rows are groups and the column is a lock, so the row entity is passed as the group
        // argument.
        _inverted = false;
      }
      else if (typeof(TRow) == typeof(Dal.Entities.Lock) && typeof(TColumn) == typeof(Group))
      {
        // Rows are locks and the column is a group, so the arguments are swapped before calling
        // the model.
        _inverted = true;
      }
      else
      {
        throw new InvalidOperationException("UserToLockRelationPropertyDescriptor. Invalid data types combination");
      }

      _model = model;
      _related = related;
    }

    /// <summary>
    /// Gets the related entity.
    /// </summary>
    public TColumn RelatedEntity
    {
      // Exposes the column entity so callers can tell which group or lock a column stands for.
      get { return _related; }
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
      // The row type comes from TRow, so the same class serves both grid orientations.
      get { return typeof(TRow); }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="component">Component.</param>
    /// <returns>Value.</returns>
    public override Object GetValue(Object component)
    {
      // A component that is not a TRow, or is null, is rejected before it reaches the model.
      TRow inputEntity = component as TRow;
      if (inputEntity == null)
      {
        throw new InvalidOperationException("GroupToLockRelationPropertyDescriptor: Unexpected type of entity");
      }

      bool relatedEntity = false;
      // The model always takes the group first and the lock second, whatever the grid orientation.
      if (_inverted == false)
      {
        relatedEntity = _model.IsGroupToLockAssigned(inputEntity as Group, _related as Dal.Entities.Lock);
      }
      else
      {
        relatedEntity = _model.IsGroupToLockAssigned(_related as Group, inputEntity as Dal.Entities.Lock);
      }

      return relatedEntity;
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
      // The cell is a checkbox: true when the group and lock are related.
      get { return typeof(Boolean); }
    }

    /// <summary>
    /// When overridden in a derived class, resets the value for this property of the component to the default value.
    /// </summary>
    /// <param name="component">The component with the property value that is to be reset 
    /// to the default value.</param>
    public override void ResetValue(Object component)
    {
      // A reset writes false through SetValue, so the model is updated and notified.
      SetValue(component, false);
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
        throw new InvalidOperationException("GroupToLockRelationPropertyDescriptor: Unexpected type of entity");
      }

      // A cleared cell is treated as unchecked.
      if (value == null)
      {
        value = false;
      }

      // Convert.ToBoolean also accepts strings such as "True" and nonzero numbers, not only
      // booleans.
      bool newValue = System.Convert.ToBoolean(value);

      // The same orientation rule as GetValue keeps the group and lock arguments in the model's
      // order.
      if (_inverted == false)
      {
        _model.AssignGroupToLock(inputEntity as Group, _related as Dal.Entities.Lock, !newValue);
      }
      else
      {
        _model.AssignGroupToLock(_related as Group, inputEntity as Dal.Entities.Lock, !newValue);
      }

      // The notification is sent after the model has been changed, so listeners see the new
      // relation.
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
