/*
 * Parses 12-character unit configuration records, either from a file of them through Load or from
 * the first block of a full UnitConfiguration record through Parse. Parse first cuts the record
 * into raw fields that keep their offsets, then ParseRawData turns them into the unit type, the
 * random function flag and the cycle time bytes. A cycle time that is not a number raises a
 * ParseException naming the field, its text and its offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed class UnitConfigurationLight : IUnitConfigurationLight
    {
        /// <summary>
        /// 1 + 1 + 1 + 3 + 2 + 2 + 2 = 12, the sum of the field widths read in Parse.
        /// </summary>
        public const int DataLength = 12;

        public ALROLIOUnitType UnitType { get; private set; }
        public bool IsRandomFunction { get; private set; }
        public byte CycleTimeHour { get; private set; }
        public byte CycleTimeMinute { get; private set; }
        public byte CycleTimeSecond { get; private set; }

        /// <summary>
        /// Raw slices with their offsets in the record, kept so that parse errors can point at the
        /// source text.
        /// </summary>
        private RawData _lockType;
        private RawData _randFunc;
        private RawData _permMode;
        private RawData _rssiMode;
        private RawData _cycleTimeHour;
        private RawData _cycleTimeMinute;
        private RawData _cycleTimeSecond;

        #region Methods

        public static IList<UnitConfigurationLight> Load(string filePath)
        {
            var data = File.ReadAllText(filePath);
            int startPos = 0;
            var result = new List<UnitConfigurationLight>();

            try
            {
                // Same slicing as UnitConfiguration.Load: a short final piece throws inside the
                // try and is reported with its start offset.
                while (startPos < data.Length)
                {
                    result.Add(Parse(data.Substring(startPos, DataLength)));
                    startPos += DataLength;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.RaiseMigrationException(filePath, startPos, ex);
            }

            return result;
        }

        public static UnitConfigurationLight Parse(string data)
        {
            UnitConfigurationLight result = new UnitConfigurationLight();
            int startPos = 0;
            // Offsets: lock type at 0, random function at 1, _permMode at 2, _rssiMode at 3-5,
            // hours at 6-7, minutes at 8-9, seconds at 10-11.
            result._lockType = ParseHelper.ReadRawData(data, ref startPos, 1);
            result._randFunc = ParseHelper.ReadRawData(data, ref startPos, 1);
            result._permMode = ParseHelper.ReadRawData(data, ref startPos, 1);
            result._rssiMode = ParseHelper.ReadRawData(data, ref startPos, 3);
            result._cycleTimeHour = ParseHelper.ReadRawData(data, ref startPos, 2);
            result._cycleTimeMinute = ParseHelper.ReadRawData(data, ref startPos, 2);
            result._cycleTimeSecond = ParseHelper.ReadRawData(data, ref startPos, 2);
            // Must run after every field has been read, because each ParseX method reads its raw
            // slice.
            result.ParseRawData();
            return result;
        }

        #endregion Methods

        private void ParseRawData()
        {
            ParseUnitType();
            ParseIsRandomFunction();
            ParseCycleTimeHour();
            ParseCycleTimeMinute();
            ParseCycleTimeSecond();
        }

        private void ParseUnitType()
        {
            // Any code other than "2" or "3", including blanks, maps to UnspecifiedType rather than failing.
            switch (_lockType.Data)
            {
                case "2":
                    UnitType = ALROLIOUnitType.AWE;
                    break;

                case "3":
                    UnitType = ALROLIOUnitType.KeyPad;
                    break;

                default:
                    UnitType = ALROLIOUnitType.UnspecifiedType;
                    break;
            }
        }

        private void ParseIsRandomFunction()
        {
            // Only exactly "1" gives true; "0", a blank or a NUL give false.
            IsRandomFunction = _randFunc.Data == "1";
        }

        private void ParseCycleTimeHour()
        {
            try
            {
                // A blank, NUL or dash field gives 0, and "08" gives 8. Letters make Byte.Parse
                // throw, which is rethrown as a ParseException with the field's text and offset.
                // The minute and second parsers follow the same rule.
                CycleTimeHour = !ParseHelper.IsEmpty(_cycleTimeHour.Data) ? Byte.Parse(_cycleTimeHour.Data) : (Byte)0;
            }
            catch (Exception)
            {
                throw new ParseException("CycleTimeHour", _cycleTimeHour.Data, _cycleTimeHour.Position);
            }
        }

        private void ParseCycleTimeMinute()
        {
            try
            {
                CycleTimeMinute = !ParseHelper.IsEmpty(_cycleTimeMinute.Data) ? Byte.Parse(_cycleTimeMinute.Data) : (Byte)0;
            }
            catch (Exception)
            {
                throw new ParseException("CycleTimeMinute", _cycleTimeMinute.Data, _cycleTimeMinute.Position);
            }
        }

        private void ParseCycleTimeSecond()
        {
            try
            {
                CycleTimeSecond = !ParseHelper.IsEmpty(_cycleTimeSecond.Data) ? Byte.Parse(_cycleTimeSecond.Data) : (Byte)0;
            }
            catch (Exception)
            {
                throw new ParseException("CycleTimeSecond", _cycleTimeSecond.Data, _cycleTimeSecond.Position);
            }
        }
    }
}
