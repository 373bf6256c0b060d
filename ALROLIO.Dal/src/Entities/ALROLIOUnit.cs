/*
 * Persists a hardware unit as an entity whose type is stored as a plain int, and exposes it to the
 * HW layer through explicit IUnit members that read the entity's own values.
 * ALROLIOUnitTypeExtension converts that type to HW.Data.UnitType and back, gives its localized
 * caption, and classifies it as a lock or a unit. Reading IUnit.Type goes through ProductTypeTyped
 * and ToUnit. A stored int that matches no handled enum member therefore throws
 * NotSupportedException at that read, not when the entity is loaded.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.Dal.Common;
using ALROLIO.Localization;

namespace ALROLIO.Dal.Entities
{
	public class ALROLIOUnit : ALROLIOUnitBase<ALROLIOUnit>, HW.Interfaces.IUnit, IIdentity
	{
		public virtual int ALROLIOUnitId { get; set; }
        /// <summary>
        /// Raw stored value of the type. Read and write it through ProductTypeTyped so callers work
        /// with ALROLIOUnitType rather than a bare int.
        /// </summary>
        public virtual int ProductType { get; set; }
        public virtual bool ProgKeypadLanguage { get; set; }
		
        /// <summary>
        /// The ForeignKey attribute pairs this nullable key with the Lock navigation. A null here
        /// means the unit has no lock.
        /// </summary>
        [ForeignKey("Lock")]
		public virtual int? LockId { get; set; }
		public virtual Lock Lock { get; set; }

        /// <summary>
        /// Not mapped, so the cast adds no column. Setting it writes ProductType; for example,
        /// assigning ALROLIOUnitType.KeyPad stores that member's int value.
        /// </summary>
        [NotMapped]
        public virtual ALROLIOUnitType ProductTypeTyped { get { return (ALROLIOUnitType)ProductType; } set { ProductType = (int)value; } }

		#region Constructors: Initialize versus Default Constructor

        /// <summary>
        /// Protected, so outside code cannot create the entity with new ALROLIOUnit() directly.
        /// </summary>
        protected ALROLIOUnit() { }

		#endregion

        #region IUnit

        /// <summary>
        /// Explicit implementation. It throws NotSupportedException when ProductType holds a value
        /// that ToUnit has no case for.
        /// </summary>
        HW.Data.UnitType HW.Interfaces.IUnit.Type { get { return ProductTypeTyped.ToUnit(); } }
        /// <summary>
        /// These three return members that are not declared in this class, under the interface's
        /// own names.
        /// </summary>
        byte[] HW.Interfaces.IUnit.SerialNumber { get { return SerialNumber_n; } }
        byte[] HW.Interfaces.IUnit.MacAddress { get { return MacAddress_n; } }
        byte[] HW.Interfaces.IUnit.AesCode { get { return AesCode_n; } }
        /// <summary>
        /// The HW id and IIdentity.Id both return ALROLIOUnitId, so the two views of the entity
        /// always agree.
        /// </summary>
        int HW.Interfaces.IUnit.Id { get { return ALROLIOUnitId; } }

        #endregion

        #region IIdentity

        int IIdentity.Id { get { return ALROLIOUnitId; } }

        #endregion

    }

    public static class ALROLIOUnitTypeExtension
    {
        /// <summary>
        /// Maps the stored type to the device type. Any value without a case throws
        /// NotSupportedException, so a new ALROLIOUnitType member needs a case here and in
        /// ToALROLIOUnitType.
        /// </summary>
        public static HW.Data.UnitType ToUnit(this ALROLIOUnitType type)
        {
            switch (type)
            {
                // UnspecifiedType maps to None, and ToALROLIOUnitType maps None back. An unset
                // type therefore survives a round trip instead of throwing.
                case ALROLIOUnitType.UnspecifiedType:   return HW.Data.UnitType.None;
                case ALROLIOUnitType.STE:               return HW.Data.UnitType.Executive;
                case ALROLIOUnitType.AWE:               return HW.Data.UnitType.Control;
                case ALROLIOUnitType.KeyPad:            return HW.Data.UnitType.Keypad;
                case ALROLIOUnitType.FpKeyPad:          return HW.Data.UnitType.FpKeypad;
                case ALROLIOUnitType.ReadUnit:          return HW.Data.UnitType.Read;
                case ALROLIOUnitType.SafeUnit:          return HW.Data.UnitType.Safe;
                case ALROLIOUnitType.FaceRecognition:   return HW.Data.UnitType.FaceRecognition;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Inverse of ToUnit. Round-tripping any named ALROLIOUnitType returns the same value.
        /// </summary>
        public static ALROLIOUnitType ToALROLIOUnitType(this HW.Data.UnitType unitType)
        {
            switch (unitType)
            {
                case HW.Data.UnitType.Executive:               return ALROLIOUnitType.STE;
                case  HW.Data.UnitType.Control:                 return ALROLIOUnitType.AWE;
                case  HW.Data.UnitType.Keypad:              return ALROLIOUnitType.KeyPad;
                case  HW.Data.UnitType.FpKeypad:            return ALROLIOUnitType.FpKeyPad;
                case  HW.Data.UnitType.Read:           return ALROLIOUnitType.ReadUnit;
                case HW.Data.UnitType.None:              return ALROLIOUnitType.UnspecifiedType;
                case HW.Data.UnitType.Safe:            return ALROLIOUnitType.SafeUnit;
                case HW.Data.UnitType.FaceRecognition:     return ALROLIOUnitType.FaceRecognition;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the localized caption for display. UnspecifiedType gives an empty string, while
        /// an int cast to the enum with no case here throws NotSupportedException.
        /// </summary>
        public static string Format(this ALROLIOUnitType type)
        {
            switch (type)
            {
                case ALROLIOUnitType.AWE:               return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeAWECaption;
                case ALROLIOUnitType.STE:               return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeSTECaption;
                case ALROLIOUnitType.FpKeyPad:          return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeFpKeyPadCaption;
                case ALROLIOUnitType.KeyPad:            return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeKeyPadCaption;
                case ALROLIOUnitType.ReadUnit:          return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeReadUnitCaption;
                case ALROLIOUnitType.SafeUnit:          return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeSafeUnitCaption;
                case ALROLIOUnitType.FaceRecognition:   return Localization.LocalizationFiles.UI.LocksViewStrings.UnitTypeFaceUnitCaption;
                case ALROLIOUnitType.UnspecifiedType:   return string.Empty;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Unlike ToUnit and Format, an unhandled value returns false instead of throwing, and
        /// UnspecifiedType also falls to that default. AWE, STE and SafeUnit count as locks.
        /// </summary>
        public static Boolean IsLock(this ALROLIOUnitType type)
        {
            switch (type)
            {
                case ALROLIOUnitType.AWE:               return true;
                case ALROLIOUnitType.STE:               return true;
                case ALROLIOUnitType.FpKeyPad:          return false;
                case ALROLIOUnitType.KeyPad:            return false;
                case ALROLIOUnitType.ReadUnit:          return false;
                case ALROLIOUnitType.SafeUnit:          return true;
                case ALROLIOUnitType.FaceRecognition:   return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// This is not the negation of IsLock. SafeUnit is true in both, ReadUnit is false in both,
        /// and UnspecifiedType and unhandled values are false here too.
        /// </summary>
        public static Boolean IsUnit(this ALROLIOUnitType type)
        {
            switch (type)
            {
                case ALROLIOUnitType.AWE:               return false;
                case ALROLIOUnitType.STE:               return false;
                case ALROLIOUnitType.FpKeyPad:          return true;
                case ALROLIOUnitType.KeyPad:            return true;
                case ALROLIOUnitType.ReadUnit:          return false;
                case ALROLIOUnitType.SafeUnit:          return true;
                case ALROLIOUnitType.FaceRecognition:   return true;

                default:
                    return false;
            }
        }
    }
}
