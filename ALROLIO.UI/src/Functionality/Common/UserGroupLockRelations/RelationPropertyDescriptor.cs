/*
 * Exposes one virtual grid property per column entity: GetValue and SetValue call the delegates
 * given to the constructor, passing the row and the column fixed at construction. The property is
 * always writable, resets to default(TValue) and is never serialized.
 */
using System;
using System.ComponentModel;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
    public class RelationPropertyDescriptor<TRow, TColumn, TValue> : PropertyDescriptor
        where TRow: class 
        where TColumn: class
    {
        readonly Func<TRow, TColumn, TValue> _getValue;
        readonly Action<TRow, TColumn, TValue> _setValue;

        public RelationPropertyDescriptor(string name, TColumn column, Func<TRow, TColumn, TValue> getValue, Action<TRow, TColumn, TValue> setValue) : base(name, null)
        {
            Column = column;
            _getValue = getValue;
            _setValue = setValue;
        }

        public TColumn Column { get; }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType => typeof (TRow);

        public override bool IsReadOnly => false;

        public override Type PropertyType => typeof (TValue);

        public override void ResetValue(object component)
        {
            SetValue(component, default(TValue));
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return _getValue((TRow)component, Column);
        }

        /// <summary>
        /// The component must be a TRow and the value a TValue, or the casts throw; a null value
        /// also throws when TValue is a value type.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            _setValue((TRow)component, Column, (TValue)value);
        }
    }
}
