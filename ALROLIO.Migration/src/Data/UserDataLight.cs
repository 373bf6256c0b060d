/*
 * Parses the light user data file, whose fixed-width records are shorter than the full format and
 * carry no FS fields. Load slices the text, Parse cuts each record into raw fields with offsets,
 * and records with a blank name are dropped. ParseRawData converts the rest into names, code,
 * access right and the two byte lists, and IsLockAssigned reads the assignment mark at an index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed class UserDataLight : IUserDataLight
    {
        public string Name { get; private set; }
        public string TimerSetId { get; private set; }
        public AccessRight Right { get; private set; }
        public string Code { get; private set; }
        public string EKeyName { get; private set; }
        public byte[] EKeyRfidSerialNumber { get; private set; }
        public byte[] EKeyRfidCode { get; private set; }

        private RawData _name;
        private RawData _timerSetId;
        private RawData _right;
        private RawData _code;
        private RawData _eKeyName;
        private RawData _eKeyRfidSerialNum;
        private RawData _eKeyRfidLock;
        /// <summary>
        /// Holds exactly assignItemsCount marks and is the last field of the record.
        /// </summary>
        private RawData _assignments;

        public bool IsLockAssigned(int itemNum)
        {
            // An 'x' or 'X' at the index counts; null data or an out-of-range index gives false.
            return ParseHelper.IsChecked(_assignments.Data, itemNum);
        }

        #region Parsing

        public static IList<UserDataLight> Load(string filePath, int assignItemsCount)
        {
            var data = File.ReadAllText(filePath);
            // The fixed part is 161 characters plus the assignment width, with no extra trailing
            // character; with 10 items a record is 171 characters.
            int itemLength = 16 + 1 + 4 + 10 + 16 + 21 + 93 + assignItemsCount;
            int startPos = 0;
            var result = new List<UserDataLight>();
            try
            {
                while (startPos < data.Length)
                {
                    var item = Parse(data.Substring(startPos, itemLength), assignItemsCount);
                    // Skipped blank records still advance startPos, which keeps later records
                    // aligned.
                    if (!item.IsEmpty)
                    {
                        result.Add(item);
                    }
                    startPos += itemLength;
                }
            }
            catch (Exception ex)
            {
                // Failures from a short trailing piece or from any field parser are reported with
                // the start offset of the failing record.
                ExceptionHelper.RaiseMigrationException(filePath, startPos, ex);
            }
            return result;
        }

        private bool IsEmpty
        {
            get { return ParseHelper.IsEmpty(_name.Data); }
        }

        private static UserDataLight Parse(string data, int assignItemsCount)
        {
            UserDataLight user = new UserDataLight();
            int startPos = 0;
            user._name = ParseHelper.ReadRawData(data, ref startPos, 16);
            // The timer set id is one character here, against fifteen in the full format.
            user._timerSetId = ParseHelper.ReadRawData(data, ref startPos, 1);
            user._right = ParseHelper.ReadRawData(data, ref startPos, 4);
            user._code = ParseHelper.ReadRawData(data, ref startPos, 10);
            user._eKeyName = ParseHelper.ReadRawData(data, ref startPos, 16);
            // Read as 21 characters, against 41 in the full format, and parsed without any '#'
            // handling.
            user._eKeyRfidSerialNum = ParseHelper.ReadRawData(data, ref startPos, 21);
            user._eKeyRfidLock = ParseHelper.ReadRawData(data, ref startPos, 93);
            user._assignments = ParseHelper.ReadRawData(data, ref startPos, assignItemsCount);
            if (!user.IsEmpty)
            {
                // Blank records stay unparsed with default properties, since Load drops them.
                user.ParseRawData();
            }
            return user;
        }

        private void ParseRawData()
        {
            // Every text field is trimmed and stripped of NULs, so a NUL-padded name comes out
            // without its padding.
            Name = ParseHelper.RemoveZeroMarks(_name.Data.Trim());
            TimerSetId = ParseHelper.RemoveZeroMarks(_timerSetId.Data.Trim());
            ParseAccessRight();
            Code = ParseHelper.RemoveZeroMarks(_code.Data.Trim());
            EKeyName = ParseHelper.RemoveZeroMarks(_eKeyName.Data.Trim());
            ParseEKeyRfidSerialNumber();
            ParseEKeyRfidCode();
        }

        private void ParseAccessRight()
        {
            // Same mapping as the full format except there is no "FS+" code; it falls back to No
            // here.
            switch (_right.Data.Trim())
            {
                case "0":
                    Right = AccessRight.No;
                    break;
                case "1":
                    Right = AccessRight.Individual;
                    break;
                case "1/2":
                    Right = AccessRight.PersonAddit1;
                    break;
                case "1/3":
                    Right = AccessRight.PersonAddit2;
                    break;
                case "ADMI":
                    Right = AccessRight.Admin;
                    break;                
                default:
                    Right = AccessRight.No;
                    break;
            }
        }
        
        private void ParseEKeyRfidSerialNumber()
        {
            try
            {
                // The whole field must be colon-separated bytes or empty. Empty gives null, and
                // any other text raises a ParseException with the field's offset.
                EKeyRfidSerialNumber = ParseHelper.ParseBytes(_eKeyRfidSerialNum.Data);
            }
            catch (Exception)
            {
                throw new ParseException("EKeyRfidSerialNumber", _eKeyRfidSerialNum.Data, _eKeyRfidSerialNum.Position);
            }
        }

        private void ParseEKeyRfidCode()
        {
            try
            {
                // The 93-character lock code field follows the same rule.
                EKeyRfidCode = ParseHelper.ParseBytes(_eKeyRfidLock.Data);
            }
            catch (Exception)
            {
                throw new ParseException("EKeyRfidCode", _eKeyRfidLock.Data, _eKeyRfidLock.Position);
            }
        }

        #endregion Parsing
    }
}
