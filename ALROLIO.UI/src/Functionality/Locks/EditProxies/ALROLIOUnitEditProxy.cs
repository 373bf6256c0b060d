/*
 * Holds a unit's serial number, MAC address, AES code, name, channel and product type in private
 * fields, filled from the entity when the proxy is constructed. Serial and MAC values are kept as
 * normalized hex string parts, and the byte-array and joined-string forms are built from those
 * parts on demand. The raisedPropertyChanged override sets the change flag whenever the base class
 * calls it, and both constructors also set the flag. IDataErrorInfo checks are passed to the
 * entity by attribute name through a table of getters for the buffered values, and they report
 * nothing when there is no entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using ALROLIO.Dal.Entities;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.UI;


namespace ALROLIO.UI.Functionality.Locks.EditProxies
{
    /// <summary>
    /// Edit buffer over a ALROLIOUnit. Edits stay in the proxy's fields and reach the entity only
    /// through AcceptChanges.
    /// </summary>
    public class ALROLIOUnitEditProxy : NotificationObject, ICloneable, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// This is null only for proxies built with the parameterless constructor; for those,
        /// AcceptChanges throws and validation returns null.
        /// </summary>
        private readonly ALROLIOUnit _entity;
        /// <summary>
        /// Four serial parts and six MAC parts start as empty strings, so a proxy with no entity
        /// joins them without nulls.
        /// </summary>
        private readonly string[] _serialNumParts = { string.Empty, string.Empty, string.Empty, string.Empty };
        private readonly string[] _macAddressParts = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        private string _name = string.Empty;
        private ALROLIOUnitType _productType;

        private bool _hasChanges;
        private byte? _channelId;
        /// <summary>
        /// Maps entity attribute names to getters of the current buffered values, so the indexer
        /// and Validate check what is being edited rather than what is stored.
        /// </summary>
        Dictionary<string, Func<string>> _nameToValues;
        private byte[] _aesCode_n;
        #endregion

        #region construct

        public ALROLIOUnitEditProxy( ALROLIOUnit unit )
        {
            InitNameToValueDictionary();

            // A null unit throws InvalidOperationException.
            if( unit == null )
            {
                throw new InvalidOperationException();
            }
            _entity = unit;

            AssignEntity();

            // The flag is set here as well, so HasChanges is true right after construction, and
            // the first AcceptChanges writes every field back even if nothing was edited.
            EntityIsChanged();
        }

        void InitNameToValueDictionary()
        {
            _nameToValues = new Dictionary<string, Func<string>>
            {
                { EntityAttributes.Lock_LockName, () => Name },
                { EntityAttributes.Lock_SerialNumber_q1, () => _serialNumParts[0] },
                { EntityAttributes.Lock_SerialNumber_q2, () => _serialNumParts[1] },
                { EntityAttributes.Lock_SerialNumber_q3, () => _serialNumParts[2] },
                { EntityAttributes.Lock_SerialNumber_q4, () => _serialNumParts[3] },
                { EntityAttributes.Lock_MacAddress_q1, () => _macAddressParts[0] },
                { EntityAttributes.Lock_MacAddress_q2, () => _macAddressParts[1] },
                { EntityAttributes.Lock_MacAddress_q3, () => _macAddressParts[2] },
                { EntityAttributes.Lock_MacAddress_q4, () => _macAddressParts[3] },
                { EntityAttributes.Lock_MacAddress_q5, () => _macAddressParts[4] },
                { EntityAttributes.Lock_MacAddress_q6, () => _macAddressParts[5] }
            };
        }


        /// <summary>
        /// For a proxy with no entity, only the name has a getter, and since the entity is null,
        /// validation returns null in any case.
        /// </summary>
        public ALROLIOUnitEditProxy()
        {
            _nameToValues = new Dictionary<string, Func<string>>
            {
                { EntityAttributes.Lock_LockName, () => Name }
            };

            EntityIsChanged();
        }

        /// <summary>
        /// Parts are copied from the entity as they are, without normalization; only later edits
        /// through the part setters are normalized. AesCode_n goes through its setter and raises
        /// notifications.
        /// </summary>
        void AssignEntity()
        {
            _serialNumParts[0] = _entity.SerialNumber_q1;
            _serialNumParts[1] = _entity.SerialNumber_q2;
            _serialNumParts[2] = _entity.SerialNumber_q3;
            _serialNumParts[3] = _entity.SerialNumber_q4;

            _macAddressParts[0] = _entity.MacAddress_q1;
            _macAddressParts[1] = _entity.MacAddress_q2;
            _macAddressParts[2] = _entity.MacAddress_q3;
            _macAddressParts[3] = _entity.MacAddress_q4;
            _macAddressParts[4] = _entity.MacAddress_q5;
            _macAddressParts[5] = _entity.MacAddress_q6;

            AesCode_n = _entity.AesCode_n;

            _productType = _entity.ProductTypeTyped;
            _name = _entity.Name;
            _channelId = _entity.ChannelId;
        }

        /// <summary>
        /// Values are copied into the target's own arrays, so the clone does not share part arrays
        /// with the source, but the AES byte array is shared because only its reference is
        /// assigned.
        /// </summary>
        void copy( ref ALROLIOUnitEditProxy target, ALROLIOUnitEditProxy source )
        {
            target._serialNumParts[0] = source._serialNumParts[0];
            target._serialNumParts[1] = source._serialNumParts[1];
            target._serialNumParts[2] = source._serialNumParts[2];
            target._serialNumParts[3] = source._serialNumParts[3];

            target._macAddressParts[0] = source._macAddressParts[0];
            target._macAddressParts[1] = source._macAddressParts[1];
            target._macAddressParts[2] = source._macAddressParts[2];
            target._macAddressParts[3] = source._macAddressParts[3];
            target._macAddressParts[4] = source._macAddressParts[4];
            target._macAddressParts[5] = source._macAddressParts[5];

            target.AesCode_n = source.AesCode_n;

            target._productType = source._productType;
            target._name = source._name;
            target._channelId = source._channelId;
        }

        #endregion

        /// <summary>
        /// The base handling runs first, then the proxy is marked as changed; every call counts as
        /// an edit, even when the value did not change.
        /// </summary>
        protected override void raisedPropertyChanged( string propName )
        {
            base.raisedPropertyChanged( propName );

            EntityIsChanged();
        }


        void EntityIsChanged()
        {
            _hasChanges = true;
        }

        #region public properties

        internal ALROLIOUnit Entity => _entity;

        /// <summary>
        /// The getter parses the four parts into bytes. The setter reads the first four bytes and
        /// turns each into two uppercase hex digits, so {0x0A, 0xFF, 0x01, 0x10} gives the parts
        /// 0A, FF, 01, 10. Each part goes through its own setter, so it is normalized and notified.
        /// </summary>
        public byte[] SerialNumber_b
        {
            get
            {
                return SerialNumberFormatter.ParseFromParts( _serialNumParts );
            }
            set
            {
                SerialNumber_q1 = value[0].ToString( "X2" );
                SerialNumber_q2 = value[1].ToString( "X2" );
                SerialNumber_q3 = value[2].ToString( "X2" );
                SerialNumber_q4 = value[3].ToString( "X2" );
            }
        }

        public string SerialNumber
        {
            // Empty parts are joined too, so a blank serial reads as three dots.
            get { return string.Join( ".", _serialNumParts ); }
        }

        public string SerialNumber_q1
        {
            get { return _serialNumParts[0]; }
            set
            {
                // Normalization happens on input, so the getter returns the normalized text rather
                // than the typed text.
                _serialNumParts[0] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "SerialNumber_q1" );
            }
        }

        public string SerialNumber_q2
        {
            get { return _serialNumParts[1]; }
            set
            {
                _serialNumParts[1] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "SerialNumber_q2" );
            }
        }

        public string SerialNumber_q3
        {
            get { return _serialNumParts[2]; }
            set
            {
                _serialNumParts[2] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "SerialNumber_q3" );
            }
        }

        public string SerialNumber_q4
        {
            get { return _serialNumParts[3]; }
            set
            {
                _serialNumParts[3] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "SerialNumber_q4" );
            }
        }

        public string MacAddress
        {
            get { return string.Join( ".", _macAddressParts ); }
        }

        public byte[] MacAddress_b
        {
            get
            {
                // When all six parts are null or empty, the MAC address counts as absent; partly
                // filled parts still go to the parser.
                if( _macAddressParts.All( string.IsNullOrEmpty ) )
                    return null;

                return SerialNumberFormatter.ParseFromParts( _macAddressParts );
            }
            // The first six bytes become uppercase hex parts, in the same way as in
            // SerialNumber_b.
            set
            {
                MacAddress_q1 = value[0].ToString( "X2" );
                MacAddress_q2 = value[1].ToString( "X2" );
                MacAddress_q3 = value[2].ToString( "X2" );
                MacAddress_q4 = value[3].ToString( "X2" );
                MacAddress_q5 = value[4].ToString( "X2" );
                MacAddress_q6 = value[5].ToString( "X2" );
            }
        }

        public string MacAddress_q1
        {
            get { return _macAddressParts[0]; }
            set
            {
                _macAddressParts[0] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "MacAddress_q1" );
            }
        }
        public string MacAddress_q2
        {
            get { return _macAddressParts[1]; }
            set
            {
                _macAddressParts[1] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "MacAddress_q2" );
            }
        }

        public string MacAddress_q3
        {
            get { return _macAddressParts[2]; }
            set
            {
                _macAddressParts[2] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "MacAddress_q3" );
            }
        }

        public string MacAddress_q4
        {
            get { return _macAddressParts[3]; }
            set
            {
                _macAddressParts[3] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "MacAddress_q4" );
            }
        }

        public string MacAddress_q5
        {
            get { return _macAddressParts[4]; }
            set
            {
                _macAddressParts[4] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "MacAddress_q5" );
            }
        }

        public string MacAddress_q6
        {
            get { return _macAddressParts[5]; }
            set
            {
                _macAddressParts[5] = SerialNumberFormatter.NormalizeSerialNumberPartString( value );
                RaisePropertyChanged( "MacAddress_q6" );
            }
        }

        public string AesCodeString
        {
            // Bytes appear as uppercase hex pairs joined by colons, so {0x01, 0xAB} gives 01:AB; a
            // null code gives an empty string.
            get { return AesCode_n == null ? string.Empty : string.Join( ":", AesCode_n.Select( b => b.ToString( "X2" ) ) ); }
            set
            {
                // The pattern accepts exactly sixteen hex pairs joined by colons, in either case,
                // and \z rejects a trailing newline. An empty string clears the code, and any
                // other text throws ArgumentException.
                Regex r = new Regex( @"^([0-9A-F]{2}:){15}[0-9A-F]{2}\z", RegexOptions.IgnoreCase );
                if( r.IsMatch( value ) )
                {
                    AesCode_n = value.Split( ':' ).Select( s => byte.Parse( s, System.Globalization.NumberStyles.HexNumber ) ).ToArray();
                }
                else if( string.Empty.Equals( value ) )
                {
                    AesCode_n = null;
                }
                else
                {
                    throw new ArgumentException( "wrong data format" );
                }

                // The flag is also set directly, alongside the notifications raised through
                // AesCode_n.
                _hasChanges = true;
                RaisePropertyChanged( "AesCodeString" );
            }
        }

        public byte[] AesCode_n
        {
            get { return _aesCode_n; }
            set
            {
                // Both the array and its string form are announced, so bindings on either one
                // refresh.
                _aesCode_n = value;
                RaisePropertyChanged( "AesCode_n" );
                RaisePropertyChanged( "AesCodeString" );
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
                _name = value;
                RaisePropertyChanged( "Name" );
            }
        }

        public byte? ChannelId
        {
            get { return _channelId; }
            set
            {
                _channelId = value;
                RaisePropertyChanged( "ChannelId" );
            }
        }

        public ALROLIOUnitType ProductType
        {
            get { return _productType; }
            set
            {
                _productType = value;
                RaisePropertyChanged( "ProductType" );
            }
        }

        public string ProductTypeString => _productType.Format();

        #endregion

        /// <summary>
        /// A proxy with no entity throws here. When the flag is set, every buffered field is
        /// written back, whether or not it was edited, and then the flag is cleared.
        /// </summary>
        public void AcceptChanges()
        {
            if( _entity == null )
            {
                throw new InvalidOperationException();
            }
            if( HasChanges() )
            {
                _entity.SerialNumber_q1 = _serialNumParts[0];
                _entity.SerialNumber_q2 = _serialNumParts[1];
                _entity.SerialNumber_q3 = _serialNumParts[2];
                _entity.SerialNumber_q4 = _serialNumParts[3];

                _entity.MacAddress_q1 = _macAddressParts[0];
                _entity.MacAddress_q2 = _macAddressParts[1];
                _entity.MacAddress_q3 = _macAddressParts[2];
                _entity.MacAddress_q4 = _macAddressParts[3];
                _entity.MacAddress_q5 = _macAddressParts[4];
                _entity.MacAddress_q6 = _macAddressParts[5];

                _entity.AesCode_n = AesCode_n;

                _entity.ProductTypeTyped = _productType;
                _entity.Name = _name;
                _entity.ChannelId = _channelId;

                _hasChanges = false;
            }
        }


        public bool HasChanges()
        {
            return _hasChanges;
        }

        /// <summary>
        /// With an entity, the clone is rebuilt from the entity, so unsaved edits in this proxy are
        /// not carried over; without one, the buffered fields are copied.
        /// </summary>
        public object Clone()
        {
            if( _entity != null )
            {
                return new ALROLIOUnitEditProxy( _entity );
            }

            ALROLIOUnitEditProxy temp = new ALROLIOUnitEditProxy();
            copy( ref temp, this );

            return temp;
        }

        #region implement IDataErrorInfo

        public string Error
        {
            get { return Validate(); }
        }

        /// <summary>
        /// Looks up the buffered value for the attribute name and asks the entity to validate it; a
        /// name not in the table, or a missing entity, gives null, which bindings treat as no
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if( _entity != null && _nameToValues.ContainsKey( columnName ) )
                {
                    var valueGetter = _nameToValues[columnName];
                    string value = valueGetter();

                    return _entity.Validate( columnName, value );
                }

                return null;
            }
        }

        string Validate()
        {
            if( _entity != null )
            {
                // Every mapped attribute is validated, and the messages are joined with no
                // separator; string.Join treats null results as empty, so a fully valid unit gives
                // an empty string.
                var errors = _nameToValues.Select( pair => _entity.Validate( pair.Key, pair.Value() ) );

                return string.Join( string.Empty, errors );
            }

            return null;
        }

        #endregion
    }
}
