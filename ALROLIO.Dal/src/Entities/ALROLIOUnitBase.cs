/*
 * Holds a unit's serial number and MAC address in two forms: editable text parts and byte arrays.
 * It also holds an AES code as hex text, a name and an optional channel. Whole values come in
 * through the SerialNumber and MacAddress string setters or the SetSerialNumber and SetMacAddress
 * byte methods; each splits the value into per-part string fields and records the byte form. The
 * getters rebuild dot-separated strings from those part fields, so the parts decide what
 * SerialNumber and MacAddress return. The Compare methods parse the parts again as hex to check
 * them against byte input.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ALROLIO.Common;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Generic base for unit entities; TEntity is passed through to OrderedEntity.
    /// </summary>
    public abstract class ALROLIOUnitBase<TEntity> : OrderedEntity<TEntity>, ITSEUnitBaseEntity
        where TEntity : class
    {
        /// <summary>
        /// The four serial-number parts; an empty string means an unset part, and when all four are
        /// empty SerialNumber returns an empty string.
        /// </summary>
        private string _serialNum_q1 = string.Empty;
        private string _serialNum_q2 = string.Empty;
        private string _serialNum_q3 = string.Empty;
        private string _serialNum_q4 = string.Empty;
        /// <summary>
        /// The six MAC-address parts, with the same rule that an empty string means an unset part.
        /// </summary>
        private string _macAddress_q1 = string.Empty;
        private string _macAddress_q2 = string.Empty;
        private string _macAddress_q3 = string.Empty;
        private string _macAddress_q4 = string.Empty;
        private string _macAddress_q5 = string.Empty;
        private string _macAddress_q6 = string.Empty;
        /// <summary>
        /// Only the first element of each separator array is used when the strings are rebuilt.
        /// </summary>
        private string[] _serialNumSeparator = new string[] { "." };
        private string[] _macAddressSeparator = new string[] { "." };

        /// <summary>
        /// Byte forms of the last whole serial number and MAC address that were set; setting a
        /// single part property does not change them.
        /// </summary>
        private byte[] _parsedSN;
        private byte[] _parsedMA;

        /// <summary>
        /// The text is split into parts before the bytes are parsed, so if the split does not give
        /// zero or four parts, setSerialNumber throws and _parsedSN keeps its earlier value.
        /// </summary>
        private void parseSerialNum(string value)
        {
            setSerialNumber(SerialNumberFormatter.SplitSerialNumberString(value, "."));
            _parsedSN = SerialNumberFormatter.Parse(value, ".");
        }

        /// <summary>
        /// Splits before parsing, like parseSerialNum, but requires zero or six parts, so a bad
        /// count throws before _parsedMA is touched.
        /// </summary>
        private void parseMacAddress(string value)
        {
            setMacAddress(SerialNumberFormatter.SplitSerialNumberString(value, "."));
            _parsedMA = SerialNumberFormatter.Parse(value, ".");
        }

        /// <summary>
        /// An empty array clears every part instead of failing; any count other than zero or four
        /// throws InvalidOperationException and leaves the fields unchanged.
        /// </summary>
        private void setSerialNumber(string[] parts)
        {
            if (parts.Length == 0)
            {
                clearSerialNumber();
                return;
            }

            if (parts.Length != 4)
                throw new InvalidOperationException();

            _serialNum_q1 = parts[0];
            _serialNum_q2 = parts[1];
            _serialNum_q3 = parts[2];
            _serialNum_q4 = parts[3];
        }

        /// <summary>
        /// Same rules as setSerialNumber, but a non-empty array must have exactly six parts.
        /// </summary>
        private void setMacAddress(string[] parts)
        {
            if (parts.Length == 0)
            {
                clearMacAddress();
                return;
            }

            if (parts.Length != 6)
                throw new InvalidOperationException();

            _macAddress_q1 = parts[0];
            _macAddress_q2 = parts[1];
            _macAddress_q3 = parts[2];
            _macAddress_q4 = parts[3];
            _macAddress_q5 = parts[4];
            _macAddress_q6 = parts[5];
        }

        private void clearSerialNumber()
        {
            _serialNum_q1 = string.Empty;
            _serialNum_q2 = string.Empty;
            _serialNum_q3 = string.Empty;
            _serialNum_q4 = string.Empty;
        }

        private void clearMacAddress()
        {
            _macAddress_q1 = string.Empty;
            _macAddress_q2 = string.Empty;
            _macAddress_q3 = string.Empty;
            _macAddress_q4 = string.Empty;
            _macAddress_q5 = string.Empty;
            _macAddress_q6 = string.Empty;
        }

        /// <summary>
        /// Rewrites the part strings from the bytes, which must give zero or four strings or
        /// setSerialNumber throws, and then keeps the given array itself as _parsedSN.
        /// </summary>
        private void buildSerialNumber(byte[] number)
        {
            setSerialNumber(SerialNumberFormatter.ToStrings(number));
            _parsedSN = number;
        }

        /// <summary>
        /// A null address clears all six parts and leaves MacAddress_n null; otherwise the bytes
        /// become part strings, and there must be six of them.
        /// </summary>
        private void buildMacAddress(byte[] address)
        {
            if (address != null)
            {
                setMacAddress(SerialNumberFormatter.ToStrings(address));
            }
            else
            {
                setMacAddress(new string[0]);
            }
            _parsedMA = address;
        }

        /// <summary>
        /// Returns an empty string only when all four parts are empty; otherwise every part is
        /// written, so the parts 0A, 1B, empty and FF give 0A.1B..FF.
        /// </summary>
        private string buildSerialNumberString()
        {
            if (string.IsNullOrEmpty(_serialNum_q1) && string.IsNullOrEmpty(_serialNum_q2) && string.IsNullOrEmpty(_serialNum_q3) && string.IsNullOrEmpty(_serialNum_q4))
                return string.Empty;

            StringBuilder num = new StringBuilder();
            num.AppendFormat("{0}{1}", _serialNum_q1, _serialNumSeparator[0]);
            num.AppendFormat("{0}{1}", _serialNum_q2, _serialNumSeparator[0]);
            num.AppendFormat("{0}{1}", _serialNum_q3, _serialNumSeparator[0]);
            num.Append(_serialNum_q4);

            return num.ToString();
        }

        /// <summary>
        /// Same rule as the serial string: when all six parts are empty the result is an empty
        /// string, otherwise the parts are joined with the dot even where some are empty.
        /// </summary>
        private string buildMacAddressString()
        {
            string[] serNumParts = { _macAddress_q1, _macAddress_q2, _macAddress_q3, _macAddress_q4, _macAddress_q5, _macAddress_q6 };
            return (serNumParts.All(p => string.IsNullOrEmpty(p))) ? string.Empty : string.Join(_macAddressSeparator[0], serNumParts);
        }

        /// <summary>
        /// Each part setter normalizes its text through SerialNumberFormatter and changes only its
        /// own field, so SerialNumber reflects the edit but SerialNumber_n still holds the bytes of
        /// the last whole value.
        /// </summary>
        [NotMapped]
        public virtual string SerialNumber_q1
        {
            get
            {
                return _serialNum_q1;
            }
            set
            {
                _serialNum_q1 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string SerialNumber_q2
        {
            get
            {
                return _serialNum_q2;
            }
            set
            {
                _serialNum_q2 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string SerialNumber_q3
        {
            get
            {
                return _serialNum_q3;
            }
            set
            {
                _serialNum_q3 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string SerialNumber_q4
        {
            get
            {
                return _serialNum_q4;
            }
            set
            {
                _serialNum_q4 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }

        /// <summary>
        /// String form that is rebuilt from the parts on every read; a write splits the text into
        /// the four parts again and refreshes SerialNumber_n.
        /// </summary>
        [StringLength(50)]
        public virtual string SerialNumber
        {
            get
            {
                return buildSerialNumberString();
            }
            set
            {
                parseSerialNum(value);
            }
        }

        /// <summary>
        /// Like the serial parts, these setters leave MacAddress_n unchanged.
        /// </summary>
        [NotMapped]
        public virtual string MacAddress_q1
        {
            get
            {
                return _macAddress_q1;
            }
            set
            {
                _macAddress_q1 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string MacAddress_q2
        {
            get
            {
                return _macAddress_q2;
            }
            set
            {
                _macAddress_q2 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string MacAddress_q3
        {
            get
            {
                return _macAddress_q3;
            }
            set
            {
                _macAddress_q3 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string MacAddress_q4
        {
            get
            {
                return _macAddress_q4;
            }
            set
            {
                _macAddress_q4 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string MacAddress_q5
        {
            get
            {
                return _macAddress_q5;
            }
            set
            {
                _macAddress_q5 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }
        [NotMapped]
        public virtual string MacAddress_q6
        {
            get
            {
                return _macAddress_q6;
            }
            set
            {
                _macAddress_q6 = SerialNumberFormatter.NormalizeSerialNumberPartString(value);
            }
        }

        /// <summary>
        /// MAC string that is built from the six parts on read and split back into them on write.
        /// </summary>
        [StringLength(50)]
        public virtual string MacAddress
        {
            get
            {
                return buildMacAddressString();
            }
            set
            {
                parseMacAddress(value);
            }
        }

        /// <summary>
        /// Raw AES bytes; AesCode is only their text form.
        /// </summary>
        [NotMapped]
        public virtual byte[] AesCode_n { get; set; }

        /// <summary>
        /// Formats AesCode_n as colon-separated two-digit uppercase hex, so the bytes 0x0A and 0xFF
        /// read as 0A:FF.
        /// </summary>
        [StringLength(50)]
        public virtual string AesCode
        {
            get
            {
                if (AesCode_n == null || AesCode_n.Count() == 0)
                    return string.Empty;

                string aesCodeStr = string.Join(":", AesCode_n.Select(b => b.ToString("X2")));
                return aesCodeStr;
            }
            set
            {
                // Only a string of exactly sixteen hex pairs joined by fifteen colons is accepted.
                // Null or empty sets AesCode_n to null, and any other text is ignored, so the
                // earlier bytes stay in place.
                Regex regular = new Regex("^([0-9A-Fa-f]{2}:){15}([0-9A-Fa-f]{2})$");
                if (value != null && regular.IsMatch(value))
                {
                    AesCode_n = value.Split( new char[] { ':', '.', '/' }).Select(part => Byte.Parse(part, System.Globalization.NumberStyles.HexNumber)).ToArray();
                }
                else if (string.IsNullOrEmpty(value))
                {
                    AesCode_n = null;
                }
            }
        }

        /// <summary>
        /// The data annotation limits the name to between six and fifty characters.
        /// </summary>
        [StringLength(50, MinimumLength = 6)]
        public virtual string Name { get; set; }

        public virtual byte? ChannelId { get; set; }

        /// <summary>
        /// Returns the stored array itself, which stays null until a whole serial number has been
        /// set.
        /// </summary>
        [NotMapped]
        public virtual byte[] SerialNumber_n
        {
            get
            {
                return _parsedSN;
            }
        }

        [NotMapped]
        public virtual byte[] MacAddress_n
        {
            get
            {
                return _parsedMA;
            }
        }

        /// <summary>
        /// A null ChannelId means no default channel; ResetChannel returns the unit to that state.
        /// </summary>
        public bool IsDefaultChannelDefined()
        {
            return ChannelId.HasValue;
        }

        public void ResetChannel()
        {
            ChannelId = null;
        }

        /// <summary>
        /// Takes the byte form as it is and rewrites the four part strings from it.
        /// </summary>
        public virtual void SetSerialNumber(byte[] number)
        {
            buildSerialNumber(number);
        }

        public virtual void SetMacAddress(byte[] address)
        {
            buildMacAddress(address);
        }

        /// <summary>
        /// Accepts only a four-byte array or an empty one and throws ArgumentNullException for null
        /// or any other length; an empty array matches only when all four parts are empty.
        /// </summary>
        public virtual bool CompareSerialNumber(byte[] number)
        {
            if ((number == null) || (number.Length != 4 && number.Length != 0))
                throw new ArgumentNullException();

            if (number.Length == 0)
                return string.IsNullOrEmpty(SerialNumber);

            // Empty parts count as zero, so the parts 0A, empty, FF and 01 compare as 10, 0, 255
            // and 1; a part that is not valid hex or is above FF makes Byte.Parse throw.
            byte[] serNumBytes = new byte[4];

            if (!string.IsNullOrEmpty(_serialNum_q1)) serNumBytes[0] = Byte.Parse(_serialNum_q1, System.Globalization.NumberStyles.HexNumber);
            if (!string.IsNullOrEmpty(_serialNum_q2)) serNumBytes[1] = Byte.Parse(_serialNum_q2, System.Globalization.NumberStyles.HexNumber);
            if (!string.IsNullOrEmpty(_serialNum_q3)) serNumBytes[2] = Byte.Parse(_serialNum_q3, System.Globalization.NumberStyles.HexNumber);
            if (!string.IsNullOrEmpty(_serialNum_q4)) serNumBytes[3] = Byte.Parse(_serialNum_q4, System.Globalization.NumberStyles.HexNumber);

            for (int index = 0; index < serNumBytes.Length; index++)
            {
                if (serNumBytes[index] != number[index])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same contract as CompareSerialNumber, but for six bytes: null or a length other than
        /// zero or six throws ArgumentNullException, and an empty array checks that every part is
        /// empty.
        /// </summary>
        public virtual bool CompareMacAddress(byte[] address)
        {
            if (address == null || (address.Length != 0 && address.Length != 6))
                throw new ArgumentNullException();

            if (address.Length == 0)
                return string.IsNullOrEmpty(MacAddress);

            // Empty parts become zero and the others are parsed as hex, then the two arrays are
            // compared element by element.
            byte[] macAddressBytes = (new string[] { _macAddress_q1, _macAddress_q2, _macAddress_q3, _macAddress_q4, _macAddress_q5, _macAddress_q6 })
                .Select( part => (string.IsNullOrEmpty(part) )? (byte)0 : Byte.Parse(part, System.Globalization.NumberStyles.HexNumber))
                .ToArray();

            return address.SequenceEqual(macAddressBytes);
        }
    }
}
