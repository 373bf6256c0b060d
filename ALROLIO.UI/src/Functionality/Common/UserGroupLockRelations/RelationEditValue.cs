/*
 * Wraps a relation type value together with a validation function for it. Apply returns a new
 * wrapper holding another value and the same validator, equality and hashing use only Value, and
 * the text form is the short captions joined by commas.
 */
using System;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
    public class RelationEditValue
    {
        public RelationEditValue(UserToGroupRelationTypes value, Func<UserToGroupRelationTypes, String> validate)
        {
            Value = value;
            Validate = validate;
        }

        public UserToGroupRelationTypes Value { get; }
        public Func<UserToGroupRelationTypes, String> Validate { get; }

        public RelationEditValue Apply(UserToGroupRelationTypes value)
        {
            return new RelationEditValue(value, Validate);
        }

        public override bool Equals(object obj)
        {
            var other = obj as RelationEditValue;
            if (other == null)
                return false;
            return Value == other.Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToShortCaptions(",");
        }
    }
}
