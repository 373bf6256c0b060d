/*
 * Holds an editable copy of a lock's switching-time settings: a random-function flag, three
 * cycle-time parts and the unit type that decides whether the function applies. Assign loads the
 * values from the lock proxy's entity without marking a change, and the raisedPropertyChanged
 * override marks one on each notification. Accept passes all four values to the entity's
 * AdjustFunction only when a change is marked and the entity's function is defined. LockEditProxy
 * sets UnitType from its ProductType setter.
 */
using System.Collections.Generic;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;
//DAL
using ALROLIO.Dal.Common;

namespace ALROLIO.UI.Functionality.Locks.EditProxies
{
    public class SwitchingTimeFunctionEditProxy : NotificationObject
    {
        bool _hasChanges;
        bool _useRandomFunction;
        int _cycleTime_std;
        int _cycleTime_Minutes;
        int _cycleTime_Seconds;

        ALROLIOUnitType _unitType;

        public SwitchingTimeFunctionEditProxy()
        {
        }

        public bool HasChanges()
        {
            return _hasChanges;
        }

        protected override void raisedPropertyChanged(string propName)
        {
            base.raisedPropertyChanged(propName);
            entityIsChanged();
        }

        private void entityIsChanged()
        {
            _hasChanges = true;
        }

        public void Assign(LockEditProxy lk)
        {
            // Writes the fields directly, so loading does not set _hasChanges; lk.Entity and its
            // SwitchingTimeFunction must be non-null.
            _useRandomFunction = lk.Entity.SwitchingTimeFunction.UseRandomFunction;
            _cycleTime_std =     lk.Entity.SwitchingTimeFunction.CycleTime_Std;
            _cycleTime_Minutes = lk.Entity.SwitchingTimeFunction.CycleTime_Minutes;
            _cycleTime_Seconds = lk.Entity.SwitchingTimeFunction.CycleTime_Seconds;
            _unitType = lk.Entity.ProductType;
        }

        public void Accept(LockEditProxy lk)
        {
            if (HasChanges())
            {
                // Checks IsDefined on the entity's function, not on this proxy, so edits are not
                // written when the stored function is undefined.
                if (lk.Entity.SwitchingTimeFunction.IsDefined)
                    lk.Entity.SwitchingTimeFunction.AdjustFunction(_useRandomFunction, _cycleTime_std, _cycleTime_Minutes, _cycleTime_Seconds);
            }
        }


        public virtual bool UseRandomFunction
        {
            get { return _useRandomFunction; }
            set { 
                _useRandomFunction = value;
                RaisePropertyChanged("UseRandomFunction");
            }
        }

        public virtual int CycleTime_Std
        {
            get { return _cycleTime_std; }
            set
            {
                _cycleTime_std = value;
                RaisePropertyChanged("CycleTime_Std");
            } 
        }

        public virtual int CycleTime_Minutes
        {
            get { return _cycleTime_Minutes; }
            set
            {
                _cycleTime_Minutes = value;
                RaisePropertyChanged("CycleTime_Minutes");
            } 
        }

        public virtual int CycleTime_Seconds
        {
            get { return _cycleTime_Seconds; }
            set {
                _cycleTime_Seconds = value;
                RaisePropertyChanged("CycleTime_Seconds");
            } 
        }

        #region Lock model

        internal virtual ALROLIOUnitType UnitType
        {
            get { return _unitType; }
            set
            {
                _unitType = value;
                // Normalizes through the setters, so each reset counts as a change: e.g. a cycle
                // time of 5 becomes -1 for a type without the function, and that -1 becomes 0 when
                // switching back to a type with it.
                if (!IsDefined)
                {
                    UseRandomFunction = false;
                    CycleTime_Std = -1;
                    CycleTime_Minutes = -1;
                    CycleTime_Seconds = -1;
                }
                else
                {
                    if (CycleTime_Std < 0)
                        CycleTime_Std = 0;

                    if (CycleTime_Minutes < 0)
                        CycleTime_Minutes = 0;

                    if (CycleTime_Seconds < 0)
                        CycleTime_Seconds = 0;
                }
                // Raised on every call, since the allowed state depends on the new type even when
                // no value was reset.
                RaisePropertyChanged("IsDefined");
            }
        }

        public virtual bool IsDefined
        {
            get
            {
                // Recomputed from UnitType on each read by the static rule CanBeDefinedForUnit.
                return SwitchingTimeFunction.CanBeDefinedForUnit(UnitType);
            }
        }

        public static IEnumerable<int> CycleTime_StdRange
        {
            get
            {
                // Static pass-throughs of the entity type's allowed values, the same for every
                // instance.
                return SwitchingTimeFunction.CycleTime_StdRange;
            }
        }

        public static IEnumerable<int> CycleTime_MinutesRange
        {
            get
            {
                return SwitchingTimeFunction.CycleTime_MinutesRange;
            }
        }

        public static IEnumerable<int> CycleTime_SecondsRange
        {
            get
            {
                return SwitchingTimeFunction.CycleTime_SecondsRange;
            }
        }
        #endregion
    }
}
