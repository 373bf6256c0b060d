/*
 * Parses the full user data file, a run of fixed-width records that end with an assignment field
 * whose width the caller gives. Load slices the text and Parse cuts each record into raw fields
 * with offsets; records with a blank name are neither converted nor returned. ParseRawData sets
 * the names, code and access right, decodes the RFID type and serial bytes from a '#'-marked
 * serial field, and derives the FS premium flag, slot number and FS id. IsLockAssigned and
 * IsGroupAssigned read marks from the assignment field by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed class UserData : IUserDataLight
    {
        public string Name { get; private set; }
        public string TimerSetId { get; private set; }
        public AccessRight Right { get; private set; }
        public string Code { get; private set; }
        public string EKeyName { get; private set; }
        public bool IsRfid { get; private set; }
        public byte RfidType { get; private set; }
        public byte[] EKeyRfidSerialNumber { get; private set; }
        public byte[] EKeyRfidCode { get; private set; }
        public bool? IsFsPremium { get; private set; }
        public int SlotNumber { get; private set; }
        public string FsId { get; private set; }

        private RawData _name;
        private RawData _timerSetId;
        private RawData _right;
        private RawData _code;
        private RawData _eKeyName;
        private RawData _eKeyRfidSerialNum;
        private RawData _eKeyRfidLock;
        private RawData _fsSymb;
        private RawData _fsId;
        /// <summary>
        /// Holds one mark per assignable item, indexed by IsLockAssigned and IsGroupAssigned.
        /// </summary>
        private RawData _assignments;

        public bool IsLockAssigned(int itemNum)
        {
            // Accepts 'x' or 'X' at the index; null data or an out-of-range index gives false.
            return ParseHelper.IsChecked(_assignments.Data, itemNum);
        }

        public bool IsGroupAssigned(int itemNum, out bool isFs)
        {
            isFs = false;
            // Unlike IsLockAssigned, only uppercase marks count here: 'X' returns true, and 'F'
            // returns true and also sets isFs.
            if (itemNum >= _assignments.Data.Length || itemNum < 0)
            {
                return false;
            }
            
            var mark = _assignments.Data[itemNum];
            if (mark == 'X')
            {
                isFs = false;
                return true;
            }
            if (mark == 'F')
            {
                isFs = true;
                return true;                
            }

            return false;
        }

        #region Parsing

        public static IList<UserData> Load(string filePath, int assignItemsCount)
        {
            var data = File.ReadAllText(filePath);
            // The fixed part is 218 characters, plus the assignment width, plus one more character
            // that Parse never reads; with 10 items a record is 229 characters.
            int itemLength = 16 + 15 + 4 + 10 + 16 + 41 + 93 + 2 + 21 + assignItemsCount + 1;
            int startPos = 0;
            var result = new List<UserData>();
            try
            {
                while (startPos < data.Length)
                {
                    var item = Parse(data.Substring(startPos, itemLength), assignItemsCount);
                    // Records with a blank name are skipped but still advance startPos, so later
                    // records stay aligned.
                    if (!item.IsEmpty)
                    {
                        result.Add(item);
                    }
                    startPos += itemLength;
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether from a short trailing piece or from a field parser, is
                // reported with the start offset of the record being read.
                ExceptionHelper.RaiseMigrationException(filePath, startPos, ex);
            }
            return result;
        }

        private bool IsEmpty
        {
            get { return ParseHelper.IsEmpty(_name.Data); }
        }

        private static UserData Parse(string data, int assignItemsCount)
        {
            UserData user = new UserData();
            int startPos = 0;
            user._name = ParseHelper.ReadRawData(data, ref startPos, 16);
            user._timerSetId = ParseHelper.ReadRawData(data, ref startPos, 15);
            user._right = ParseHelper.ReadRawData(data, ref startPos, 4);
            user._code = ParseHelper.ReadRawData(data, ref startPos, 10);
            user._eKeyName = ParseHelper.ReadRawData(data, ref startPos, 16);
            user._eKeyRfidSerialNum = ParseHelper.ReadRawData(data, ref startPos, 41);
            user._eKeyRfidLock = ParseHelper.ReadRawData(data, ref startPos, 93);
            user._fsSymb = ParseHelper.ReadRawData(data, ref startPos, 2);
            user._fsId = ParseHelper.ReadRawData(data, ref startPos, 21);
            user._assignments = ParseHelper.ReadRawData(data, ref startPos, assignItemsCount);
            // Blank records keep their default properties, since Load discards them anyway.
            if (!user.IsEmpty)
            {
                user.ParseRawData();
            }
            return user;
        }

        /// <summary>
        /// Order matters: ParseIsRfid must come before the RFID type and serial parsers that read
        /// IsRfid, and ParseIsFsPremium must come before ParseSlotNumber, which checks it and may
        /// reset it.
        /// </summary>
        private void ParseRawData()
        {
            Name = ParseHelper.RemoveZeroMarks(_name.Data.Trim());
            TimerSetId = ParseHelper.RemoveZeroMarks(_timerSetId.Data.Trim());
            ParseAccessRight();
            Code = ParseHelper.RemoveZeroMarks(_code.Data.Trim());
            EKeyName = ParseHelper.RemoveZeroMarks(_eKeyName.Data.Trim());
            ParseIsRfid();
            ParseRfidType();
            ParseEKeyRfidSerialNumber();
            ParseEKeyRfidCode();
            ParseIsFsPremium();
            ParseSlotNumber();
            ParseFsId();
        }

        private void ParseIsRfid()
        {
            // Only a serial field that begins with '#' counts as RFID; RfidType and the serial
            // parser branch on this.
            IsRfid = _eKeyRfidSerialNum.Data.StartsWith("#");
        }

        private void ParseAccessRight()
        {
            // The match is on the trimmed field, so "1/2 " still maps to PersonAddit1; unknown codes
            // fall back to No.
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
                case "FS+":
                    Right = AccessRight.FsPlus;
                    break;
                default:
                    Right = AccessRight.No;
                    break;
            }
        }

        private void ParseRfidType()
        {
            try
            {
                // Takes the text between the first '#' and "-ID#", so "#2-ID#12:34" gives 2. Users
                // without RFID get 0.
                RfidType = IsRfid ? byte.Parse(ParseHelper.GetInnerText(_eKeyRfidSerialNum.Data, "#","-ID#")) : (byte)0;
            }
            catch (Exception)
            {
                throw new ParseException("RfidType", _eKeyRfidSerialNum.Data, _eKeyRfidSerialNum.Position);
            }
        }

        private void ParseEKeyRfidSerialNumber()
        {
            try
            {
                if (IsRfid)
                {
                    // The bytes start after the last '#', so "#2-ID#12:34" yields {12, 34}.
                    int delimiterPos = _eKeyRfidSerialNum.Data.LastIndexOf("#");
                    EKeyRfidSerialNumber = ParseHelper.ParseBytes(_eKeyRfidSerialNum.Data.Substring(delimiterPos + 1));
                }
                else
                {
                    // Without the '#' form, the whole field must be colon-separated bytes or
                    // empty, and empty gives null.
                    EKeyRfidSerialNumber = ParseHelper.ParseBytes(_eKeyRfidSerialNum.Data);
                }                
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
                // Same byte-list rule as the serial: empty gives null, and a part that is not a
                // byte throws a ParseException.
                EKeyRfidCode = ParseHelper.ParseBytes(_eKeyRfidLock.Data);
            }
            catch (Exception)
            {
                throw new ParseException("EKeyRfidCode", _eKeyRfidLock.Data, _eKeyRfidLock.Position);
            }
        }
        
        private void ParseIsFsPremium()
        {
            // Null unless the two-character symbol is exactly "FS"; then true when the FS id field
            // starts with "PR".
            if (_fsSymb.Data == "FS")
            {
                IsFsPremium = _fsId.Data.StartsWith("PR");
            }
            else
            {
                IsFsPremium = null;
            }           
        }
        
        private void ParseSlotNumber()
        {
            try
            {
                if (IsFsPremium != null)
                {
                    // Strips the "Slot_Nr:" label and the NULs from the raw e-key name, so
                    // "Slot_Nr:3" gives 3. EKeyName itself keeps the label.
                    string data = _eKeyName.Data.Replace("Slot_Nr:", string.Empty);
                    SlotNumber = int.Parse(ParseHelper.RemoveZeroMarks(data));
                }
            }
            catch (Exception)
            {
                // A slot that does not parse is not an error: IsFsPremium goes back to null, so a
                // non-null value always comes with a parsed SlotNumber.
                IsFsPremium = null;
            }
        }

        private void ParseFsId()
        {
            // Replace drops every "PR", not just a leading one, so "PR1234" gives "1234".
            FsId = ParseHelper.RemoveZeroMarks(_fsId.Data.Trim()).Replace("PR", string.Empty);
        }

        #endregion Parsing
    }
}
