/*
 * Wraps one Lock entity as an editable, bindable copy. assign copies the entity's values into
 * private fields and builds child proxies for the units and the switching-time settings. The
 * property setters change only those copies and raise change notifications, and AcceptChanges
 * writes the copies back to the entity. The raisedPropertyChanged override and the Units
 * ListChanged handler both call entityIsChanged to set _hasChanges, which HasChanges combines with
 * the flags of the switching-time proxy and of each unit proxy. Validation for binding is passed
 * on to the entity's Validate method and its validator, with the proxy itself given as the
 * ILockEntity to check.
 */
using System;
// DAL
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
// Base
using ALROLIO.Common;

namespace ALROLIO.UI.Functionality.Locks.EditProxies
{
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public class LockEditProxy : NotificationObject, IDataErrorInfo, ILockEntity, ITSEUnitBaseEntity
    {
        /// <summary>
        /// The serial number is kept as four part strings and the MAC address as six, so each part
        /// can be bound, normalized and validated on its own; SerialNumber_n and MacAddress_n
        /// rebuild the bytes from them.
        /// </summary>
        private string _serialNum_q1 = string.Empty;
        private string _serialNum_q2 = string.Empty;
        private string _serialNum_q3 = string.Empty;
        private string _serialNum_q4 = string.Empty;
        private string _macAddress_q1 = string.Empty;
        private string _macAddress_q2 = string.Empty;
        private string _macAddress_q3 = string.Empty;
        private string _macAddress_q4 = string.Empty;
        private string _macAddress_q5 = string.Empty;
        private string _macAddress_q6 = string.Empty;
        private string _name = string.Empty;

        private ALROLIOUnitType _productType;
        private bool _enableEnergySavingMode;
        private bool _enableKeypadForIndoorApplication;
        private bool _hasChanges;
        /// <summary>
        /// These four cycle-time fields are loaded in assign and written back in AcceptChanges only
        /// when they differ; no member of this class changes them in between, and the editable
        /// cycle-time values live in SwitchingTimeFunction.
        /// </summary>
        private bool _cycleTime_UseRandomFunction;
        private int _cycleTime_ValueStd;
        private int _cycleTime_ValueMin;
        private int _cycleTime_ValueSec;

        private byte? _channelId;
        /// <summary>
        /// Null means no adapter is chosen: NetworkAdapterSN then reports an empty array, and
        /// AcceptChanges clears the entity's adapter serial number.
        /// </summary>
        private NetworkAdapterProxy _networkAdapter;
        private int _safeLockDelayTime_Min;
        private Timer _alrolioControlTimer;
        private byte[] _aesCode;

        /// <summary>
        /// The entity being edited, never null after construction; read by assign and validation,
        /// reached by SwitchingTimeFunctionEditProxy through Entity, and changed by AcceptChanges.
        /// </summary>
        private Lock _entity;

        public LockEditProxy(Lock entity,
            IEnumerable<NetworkAdapterProxy> availableNetworkAdapters)
        {
            // Assigned through the property before the null check; assign later replaces it with
            // the entity's key.
            AesCode_n = null;
            if (entity == null)
                throw new System.InvalidOperationException();

            _entity = entity;
            Units = new BindingList<ALROLIOUnitEditProxy>();
            // The handler is attached before assign fills the list, so each unit added there
            // already marks the proxy as changed.
            Units.ListChanged += Units_ListChanged;

            assign(availableNetworkAdapters);
            // Sets the flag right after loading, so HasChanges reports true for a new proxy and a
            // first AcceptChanges runs its write-back even when nothing was edited.
            entityIsChanged();
        }

        private void Units_ListChanged(object sender, ListChangedEventArgs e)
        {
            entityIsChanged();
        }

        /// <summary>
        /// Not loaded by assign and not written by AcceptChanges; it only carries its own
        /// notification.
        /// </summary>
        private bool _alrolioControlTimerPropertyEnabled = true;

        /// <summary>
        /// Writes the backing fields directly rather than through the setters, so no part
        /// normalization runs and ProductType does not reach SwitchingTimeFunction.UnitType; only
        /// AesCode_n goes through its property.
        /// </summary>
        private void assign(IEnumerable<NetworkAdapterProxy> availableNetworkAdapters)
        {
            //SerialNumber property is a union, so create local copy for internal use during property change notification.
            _serialNum_q1 = _entity.SerialNumber_q1;
            _serialNum_q2 = _entity.SerialNumber_q2;
            _serialNum_q3 = _entity.SerialNumber_q3;
            _serialNum_q4 = _entity.SerialNumber_q4;
            //MacAddress property is a union, so create local copy for internal use during property change notification.
            _macAddress_q1 = _entity.MacAddress_q1;
            _macAddress_q2 = _entity.MacAddress_q2;
            _macAddress_q3 = _entity.MacAddress_q3;
            _macAddress_q4 = _entity.MacAddress_q4;
            _macAddress_q5 = _entity.MacAddress_q5;
            _macAddress_q6 = _entity.MacAddress_q6;
            AesCode_n = _entity.AesCode_n;
            _productType = _entity.ProductType;
            _enableEnergySavingMode = _entity.EnableEnergySavingMode;
            _enableKeypadForIndoorApplication = _entity.EnableKeypadForIndoorApplication;
            _name = _entity.Name;
            _cycleTime_UseRandomFunction = _entity.CycleTime_UseRandomFunction;
            _cycleTime_ValueStd = _entity.CycleTime_ValueStd;
            _cycleTime_ValueMin = _entity.CycleTime_ValueMin;
            _cycleTime_ValueSec = _entity.CycleTime_ValueSec;
            // ChannelId.Value is read only when the entity reports a default channel; otherwise
            // _channelId keeps null.
            if (_entity.IsDefaultChannelDefined())
                _channelId = _entity.ChannelId.Value;

            // Created inside the constructor, so it exists before any caller can set ProductType,
            // whose setter dereferences it.
            SwitchingTimeFunction = new SwitchingTimeFunctionEditProxy();
            // Assign reads the switching-time values and product type through Entity, which is
            // already set here.
            SwitchingTimeFunction.Assign(this);

            //ALROLIOUnits
            for (int i = 0; i < _entity.Units.Count; i++)
                Units.Add(new ALROLIOUnitEditProxy(_entity.Units[i]));

            if (availableNetworkAdapters != null)
            {
                // Picks the first offered adapter whose serial bytes match the entity's
                // NetworkAdapterSN by CompareBytes; with a null list or no match, _networkAdapter
                // stays null.
                var network = availableNetworkAdapters.Where(a => SerialNumberComparer.CompareBytes(a.Adapter.SerialNumber, _entity.NetworkAdapterSN)).FirstOrDefault();
                if (network != null)
                    _networkAdapter = network;
            }

            _safeLockDelayTime_Min = _entity.SafeLockDelayTime_Min;
            _alrolioControlTimer = _entity.ALROLIOControlTimer;
        }

        /// <summary>
        /// When the base raises a notification through this method the proxy is marked changed; the
        /// setters here raise without comparing old and new values, so writing an equal value also
        /// sets the flag.
        /// </summary>
        protected override void raisedPropertyChanged(string propName)
        {
            base.raisedPropertyChanged(propName);
            entityIsChanged();
        }

        /// <summary>
        /// Sets the flag only; this class clears it again only at the end of AcceptChanges.
        /// </summary>
        private void entityIsChanged()
        {
            _hasChanges = true;
        }


        public int LockId
        {
            get { return _entity.LockId; }
        }

        /// <summary>
        /// Shows the key as colon-separated upper-case hex pairs, e.g. bytes {0x0A, 0xFF} give
        /// "0A:FF", and an empty string when no key is set.
        /// </summary>
        public string AesCodeString
        {
            get
            {
                if (AesCode_n != null)
                    return string.Join(":", AesCode_n.Select(b => b.ToString("X2")));
                return string.Empty;

            }

            set
            {

                // Accepts exactly 16 two-digit hex pairs joined by 15 colons, 47 characters in
                // all, in either letter case; each pair is then parsed as one byte, giving a
                // 16-byte key.
                Regex lowerRegex = new Regex(@"^([0-9A-F]{2}:){15}[0-9A-F]{2}$", RegexOptions.IgnoreCase);

                // A null value throws ArgumentNullException from IsMatch before the empty-string
                // branch is reached.
                if (lowerRegex.IsMatch(value))
                {
                    AesCode_n = value.Split(':').Select(s => byte.Parse(s, NumberStyles.HexNumber)).ToArray();
                }
                else if (string.Empty.Equals(value))
                {
                    // An empty string clears the key, which the getter shows as empty again.
                    AesCode_n = null;
                }
                else
                {
                    // Any other text, such as 15 pairs or another separator, throws before the
                    // stored key is touched.
                    throw new ArgumentException("wrong data format");
                }

                RaisePropertyChanged("AesCodeString");
            }
        }

        public byte[] AesCode_n
        {
            get
            {
                return _aesCode;
            }
            set
            {
                // The string view is re-announced only when SetProperty reports a change, so
                // bindings on AesCodeString follow edits made through either property.
                if (SetProperty(ref _aesCode, value, "AesCode_n"))
                {
                    RaisePropertyChanged("AesCodeString");
                }
            }
        }

        public byte[] SerialNumber_n
        {
            get
            {
                // Parsed from the four current part strings on every read rather than cached.
                return SerialNumberFormatter.ParseFromParts(_serialNum_q1, _serialNum_q2, _serialNum_q3, _serialNum_q4);
            }
            set
            {
                // Uses the first four bytes, each written as two upper-case hex digits through a
                // part setter, e.g. 0x0A becomes "0A"; fewer than four bytes throw
                // IndexOutOfRangeException, extra bytes are ignored, and each part raises its own
                // notification.
                SerialNumber_q1 = value[0].ToString("X2");
                SerialNumber_q2 = value[1].ToString("X2");
                SerialNumber_q3 = value[2].ToString("X2");
                SerialNumber_q4 = value[3].ToString("X2");
            }
        }

        public string SerialNumber_q1
        {
            get
            {
                return _serialNum_q1;
            }
            set
            {
                // The normalized form is stored, not the raw text, and the indexer validates that
                // stored form.
                _serialNum_q1 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("SerialNumber_q1");
            }
        }

        public string SerialNumber_q2
        {
            get
            {
                return _serialNum_q2;
            }
            set
            {
                _serialNum_q2 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("SerialNumber_q2");
            }
        }

        public string SerialNumber_q3
        {
            get
            {
                return _serialNum_q3;
            }
            set
            {
                _serialNum_q3 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("SerialNumber_q3");
            }
        }

        public string SerialNumber_q4
        {
            get
            {
                return _serialNum_q4;
            }
            set
            {
                _serialNum_q4 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("SerialNumber_q4");
            }
        }

        public byte[] MacAddress_n
        {
            get
            {
                return SerialNumberFormatter.ParseFromParts(_macAddress_q1, _macAddress_q2, _macAddress_q3, _macAddress_q4, _macAddress_q5, _macAddress_q6);
            }
            set
            {
                // Same scheme as SerialNumber_n with six bytes: at least six are needed and only
                // the first six are used.
                MacAddress_q1 = value[0].ToString("X2");
                MacAddress_q2 = value[1].ToString("X2");
                MacAddress_q3 = value[2].ToString("X2");
                MacAddress_q4 = value[3].ToString("X2");
                MacAddress_q5 = value[4].ToString("X2");
                MacAddress_q6 = value[5].ToString("X2");
            }
        }

        public string MacAddress_q1
        {
            get
            {
                return _macAddress_q1;
            }
            set
            {
                // MAC parts go through the same normalizer as the serial number parts.
                _macAddress_q1 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("MacAddress_q1");
            }
        }

        public string MacAddress_q2
        {
            get
            {
                return _macAddress_q2;
            }
            set
            {
                _macAddress_q2 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("MacAddress_q2");
            }
        }

        public string MacAddress_q3
        {
            get
            {
                return _macAddress_q3;
            }
            set
            {
                _macAddress_q3 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("MacAddress_q3");
            }
        }

        public string MacAddress_q4
        {
            get
            {
                return _macAddress_q4;
            }
            set
            {
                _macAddress_q4 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("MacAddress_q4");
            }
        }

        public string MacAddress_q5
        {
            get
            {
                return _macAddress_q5;
            }
            set
            {
                _macAddress_q5 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("MacAddress_q5");
            }
        }

        public string MacAddress_q6
        {
            get
            {
                return _macAddress_q6;
            }
            set
            {
                _macAddress_q6 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
                RaisePropertyChanged("MacAddress_q6");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Stored as given; the indexer validates it under EntityAttributes.Lock_LockName.
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public ALROLIOUnitType ProductType
        {
            get
            {
                return _productType;
            }
            set
            {
                _productType = value;
                // Pushed to the switching-time proxy before the notification; there it sets the
                // cycle-time values to -1 when the new type cannot have the function, or lifts
                // negative values to 0 when it can.
                SwitchingTimeFunction.UnitType = _productType;
                RaisePropertyChanged("ProductType");
            }
        }

        /// <summary>
        /// Holds ALROLIOUnitEditProxy items only. HasChanges and AcceptChanges cast every element
        /// to that type.
        /// </summary>
        public IBindingList Units { get; private set; }

        public bool EnableEnergySavingMode
        {
            get
            {
                return _enableEnergySavingMode;
            }
            set
            {
                _enableEnergySavingMode = value;
                RaisePropertyChanged("EnableEnergySavingMode");
            }
        }

        public bool EnableKeypadForIndoorApplication
        {
            get
            {
                return _enableKeypadForIndoorApplication;
            }
            set
            {
                _enableKeypadForIndoorApplication = value;
                RaisePropertyChanged("EnableKeypadForIndoorApplication");
            }
        }



        public byte? ChannelId
        {
            get
            {
                return _channelId;
            }
            set
            {
                _channelId = value;
                RaisePropertyChanged("ChannelId");
            }
        }

        public byte[] NetworkAdapterSN
        {
            get
            {
                // Returns an empty array, never null, when no adapter is chosen, so the indexer
                // always passes an array to the validator.
                if (NetworkAdapter == null)
                    return new byte[0];
                return NetworkAdapter.Adapter.SerialNumber;
            }
            set
            {
                // The serial number follows the chosen adapter and is changed through
                // NetworkAdapter; assigning here throws.
                throw new System.InvalidOperationException();
            }
        }

        public NetworkAdapterProxy NetworkAdapter
        {
            get
            {
                return _networkAdapter;
            }
            set
            {
                _networkAdapter = value;
                RaisePropertyChanged("NetworkAdapter");
            }
        }

        public int SafeLockDelayTime_Min
        {
            get
            {
                return _safeLockDelayTime_Min;
            }
            set
            {
                _safeLockDelayTime_Min = value;
                RaisePropertyChanged("SafeLockDelayTime_Min");
            }
        }

        public Timer ALROLIOControlTimer
        {
            get
            {
                return _alrolioControlTimer;
            }
            set
            {
                _alrolioControlTimer = value;
                RaisePropertyChanged("ALROLIOControlTimer");
            }
        }

        /// <summary>
        /// Throws when reached through ILockEntity; code typed as LockEditProxy gets the public
        /// edit proxy below instead.
        /// </summary>
        SwitchingTimeFunction ILockEntity.SwitchingTimeFunction
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Set once in assign and never replaced; ProductType, HasChanges and AcceptChanges
        /// dereference it.
        /// </summary>
        public SwitchingTimeFunctionEditProxy SwitchingTimeFunction { get; private set; }

        /// <summary>
        /// Lets SwitchingTimeFunctionEditProxy read and adjust the underlying entity.
        /// </summary>
        internal Lock Entity
        {
            get
            {
                return _entity;
            }
        }

        public bool ALROLIOControlTimerPropertyEnabled
        {
            get
            {
                return _alrolioControlTimerPropertyEnabled;
            }
            set
            {
                _alrolioControlTimerPropertyEnabled = value;
                RaisePropertyChanged("ALROLIOControlTimerPropertyEnabled");
            }
        }

        /// <summary>
        /// Does nothing when HasChanges is false; otherwise copies every pending value to the
        /// entity, most of them only when they differ, so unchanged entity properties are not
        /// assigned again.
        /// </summary>
        public void AcceptChanges()
        {
            if (HasChanges())
            {
                if (_entity.SerialNumber_q1 != SerialNumber_q1)
                    _entity.SerialNumber_q1 = SerialNumber_q1;
                if (_entity.SerialNumber_q2 != SerialNumber_q2)
                    _entity.SerialNumber_q2 = SerialNumber_q2;
                if (_entity.SerialNumber_q3 != SerialNumber_q3)
                    _entity.SerialNumber_q3 = SerialNumber_q3;
                if (_entity.SerialNumber_q4 != SerialNumber_q4)
                    _entity.SerialNumber_q4 = SerialNumber_q4;

                // The MAC parts and, below, the key are assigned without comparing first.
                _entity.MacAddress_q1 = MacAddress_q1;
                _entity.MacAddress_q2 = MacAddress_q2;
                _entity.MacAddress_q3 = MacAddress_q3;
                _entity.MacAddress_q4 = MacAddress_q4;
                _entity.MacAddress_q5 = MacAddress_q5;
                _entity.MacAddress_q6 = MacAddress_q6;

                _entity.AesCode_n = AesCode_n;

                if (_entity.ProductType != ProductType)
                    _entity.ProductType = ProductType;

                if (_entity.Name != Name)
                    _entity.Name = Name;

                if (_entity.EnableEnergySavingMode != EnableEnergySavingMode)
                    _entity.EnableEnergySavingMode = EnableEnergySavingMode;

                if (_entity.EnableKeypadForIndoorApplication != EnableKeypadForIndoorApplication)
                    _entity.EnableKeypadForIndoorApplication = EnableKeypadForIndoorApplication;

                if (_entity.CycleTime_UseRandomFunction != _cycleTime_UseRandomFunction)
                    _entity.CycleTime_UseRandomFunction = _cycleTime_UseRandomFunction;

                if (_entity.CycleTime_ValueStd != _cycleTime_ValueStd)
                    _entity.CycleTime_ValueStd = _cycleTime_ValueStd;

                if (_entity.CycleTime_ValueMin != _cycleTime_ValueMin)
                    _entity.CycleTime_ValueMin = _cycleTime_ValueMin;

                if (_entity.CycleTime_ValueSec != _cycleTime_ValueSec)
                    _entity.CycleTime_ValueSec = _cycleTime_ValueSec;

                // Writes null as well when the proxy has no channel, which is the case when assign
                // found no default channel on the entity.
                if (_entity.ChannelId != ChannelId)
                    _entity.ChannelId = ChannelId;

                // check whether there is a configuration management network adapter
                // to assign in case of updating serial number of locks.
                if (_networkAdapter != null)
                {
                    if (!SerialNumberComparer.CompareBytes(_entity.NetworkAdapterSN, _networkAdapter.Adapter.SerialNumber))
                    {
                        // Copies the bytes into a new array so the entity does not hold the
                        // adapter's own array; nothing is written when the serial numbers already
                        // match.
                        _entity.NetworkAdapterSN = new byte[_networkAdapter.Adapter.SerialNumber.Length];
                        System.Array.Copy(_networkAdapter.Adapter.SerialNumber, _entity.NetworkAdapterSN, _networkAdapter.Adapter.SerialNumber.Length);
                    }
                }
                else
                {
                    // With no adapter chosen the entity's serial becomes an empty array unless it
                    // already is; reading Length needs the entity's value to be non-null.
                    if (_entity.NetworkAdapterSN.Length != 0)
                        _entity.NetworkAdapterSN = new byte[0];
                }

                if (SafeLockDelayTime_Min != _entity.SafeLockDelayTime_Min)
                    _entity.SafeLockDelayTime_Min = SafeLockDelayTime_Min;

                if (ALROLIOControlTimer != _entity.ALROLIOControlTimer)
                    _entity.ALROLIOControlTimer = ALROLIOControlTimer;

                // The child proxy writes through the entity's own switching-time function, and
                // only when that function is defined.
                if (SwitchingTimeFunction.HasChanges())
                    SwitchingTimeFunction.Accept(this);

                // It is important that the order of this foreach (before the check HasChanges()
                // and the final clean _hasChanges = false;
                foreach (ALROLIOUnitEditProxy iUnit in this.Units)
                    iUnit.AcceptChanges();

                // Clears only this proxy's own flag; HasChanges afterwards still depends on the
                // switching-time proxy's and the units' flags.
                _hasChanges = false;
            }
        }

        public bool HasChanges()
        {
            // True when this proxy, its switching-time proxy or any unit proxy reports a change;
            // Any stops at the first changed unit, and an empty list adds nothing.
            return _hasChanges || SwitchingTimeFunction.HasChanges() ||
                   Units.Cast<ALROLIOUnitEditProxy>().Any(u => u.HasChanges());
        }

        #region Implementation of IDataErrorInfo

        public string Error
        {
            // Computed anew on each read by the entity's whole-state validator; an empty string
            // means no errors.
            get { return validate(); }
        }

        public string this[string columnName]
        {
            get
            {
                // Maps each listed column name to the entity's per-field Validate call with the
                // proxy's pending value; null means no error, as for every column not listed.
                if (columnName == EntityAttributes.Lock_LockName)
                {
                    return _entity.Validate(columnName, this.Name);
                }
                if (columnName == EntityAttributes.Lock_SerialNumber_q1)
                {
                    return _entity.Validate(columnName, this._serialNum_q1);
                }
                if (columnName == EntityAttributes.Lock_SerialNumber_q2)
                {
                    return _entity.Validate(columnName, this._serialNum_q2);
                }
                if (columnName == EntityAttributes.Lock_SerialNumber_q3)
                {
                    return _entity.Validate(columnName, this._serialNum_q3);
                }
                if (columnName == EntityAttributes.Lock_SerialNumber_q4)
                {
                    return _entity.Validate(columnName, this._serialNum_q4);
                }
                // The column named "NetworkAdapter", like the property, is checked as the entity's
                // Lock_NetworkAdapterSN using the chosen adapter's serial or an empty array.
                if (columnName == "NetworkAdapter")
                {
                    return _entity.Validate(EntityAttributes.Lock_NetworkAdapterSN, this.NetworkAdapterSN);
                }
                if (columnName == EntityAttributes.Lock_SafeLockDelayTime)
                {
                    return _entity.Validate(columnName, this.SafeLockDelayTime_Min);
                }
                // Timer and unit-type columns are listed but never report an error.
                if (columnName == EntityAttributes.Lock_ALROLIOControlTimer)
                {
                    return null;
                }
                if (columnName == EntityAttributes.Lock_UnitType)
                {
                    return null;
                }
                return null;
            }
        }

        private string validate()
        {
            // The entity's validator is cast to IEntityStateValidator<Lock, ILockEntity> and given
            // this proxy, so the pending edits are checked rather than the stored entity; messages
            // are appended with no separator, and the cast throws InvalidCastException for any
            // other validator type.
            StringBuilder result = new StringBuilder();
            ((IEntityStateValidator<Lock, ILockEntity>)((IEntityBase)_entity).Validator).ValidateEntityState(this).Aggregate(result, (sb, i) => sb.Append(i));
            return result.ToString();
        }
        #endregion

        #region Implementation of ILockEntity

        public string SerialNumber
        {
            get { return string.Format("{1}{0}{2}{0}{3}{0}{4}", ".", SerialNumber_n[0], SerialNumber_n[1], SerialNumber_n[2], SerialNumber_n[3]); }
            set { throw new System.NotSupportedException(); }
        }

        public string MacAddress
        {
            // Also decimal and dot-separated, unlike the hex parts, e.g. {0, 26, 43, 60, 77, 94}
            // gives "0.26.43.60.77.94".
            get { return string.Join<byte>(".", MacAddress_n); }
            set { throw new System.NotSupportedException(); }
        }

        public bool BlockCodeChangeEnabled
        {
            // From here on each ILockEntity member throws NotSupportedException on any read or
            // write, so a validator given this proxy can use only the members implemented above.
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public bool CalendarAdjustment
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public bool CurrentPcDate
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public bool DaylightSavingTimeAdjustment
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public DoorMode DoorModeTyped
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public IList<Dal.Entities.Group> Groups
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public long HotelLockCounter
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public OffsetTimer OffsetTimer
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public Timer PermanentTimer
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public int Priority
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public bool ProgrammCardsAlways
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public bool TimerAdjustment
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public IList<VisitorsGroup> VisitorsGroups
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Explicit, so code typed as LockEditProxy sees the public binding list of unit edit
        /// proxies instead.
        /// </summary>
        IList<ALROLIOUnit> ILockEntity.Units
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public bool IsProgrammingRequired
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }
        #endregion
    }
}
