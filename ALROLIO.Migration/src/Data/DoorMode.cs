/*
 * Reads a door-mode file as back-to-back fixed-width records of 30 characters and turns each
 * record's leading 2-character code into an entity door mode. Load walks the text record by record
 * and hands each slice to Parse. Parse cuts the slice into a code, four 3-character serial-number
 * parts and a 16-character random value, then calls ParseRawData to set Mode. Any failure inside
 * the loop is rethrown through ExceptionHelper together with the offset of the record being read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed class DoorMode
    {
        public Dal.Entities.DoorMode Mode { get; private set; }

        private RawData _dtp;
        private RawData _serialNumber_Q1;
        private RawData _serialNumber_Q2;
        private RawData _serialNumber_Q3;
        private RawData _serialNumber_Q4;
        private RawData _randValue;

        public static IList<DoorMode> Load(string filePath)
        {
            string data = File.ReadAllText(filePath);
            int posInFile = 0;
            var list = new List<DoorMode>();
            try
            {
                // A trailing fragment shorter than 30 characters makes Substring throw, and that
                // error is reported at the fragment's offset.
                for (; posInFile < data.Length; posInFile += 30)
                {
                    list.Add(Parse(data.Substring(posInFile, 30)));
                }
            }
            catch (Exception ex)
            {
                // RaiseMigrationException throws on both of its paths, so the return below is
                // reached only when every record parsed.
                ExceptionHelper.RaiseMigrationException(filePath, posInFile, ex);
            }

            return list;
        }

        private static DoorMode Parse(string data)
        {
            var result = new DoorMode();

            // startPos is passed by ref, so each read starts where the previous one ended; the
            // widths 2+3+3+3+3+16 add up to the 30-character record size Load steps by.
            int startPos = 0;
            result._dtp = ParseHelper.ReadRawData(data, ref startPos, 2);
            result._serialNumber_Q1 = ParseHelper.ReadRawData(data, ref startPos, 3);
            result._serialNumber_Q2 = ParseHelper.ReadRawData(data, ref startPos, 3);
            result._serialNumber_Q3 = ParseHelper.ReadRawData(data, ref startPos, 3);
            result._serialNumber_Q4 = ParseHelper.ReadRawData(data, ref startPos, 3);
            result._randValue = ParseHelper.ReadRawData(data, ref startPos, 16);
            result.ParseRawData();

            return result;
        }

        private void ParseRawData()
        {
            ParseMode();
        }

        private void ParseMode()
        {
            // Only "AA" and "BB" are recognised. Every other code, including blanks, maps to
            // Unspecified.
            switch (_dtp.Data)
            {
                case "AA":
                    Mode = Dal.Entities.DoorMode.RoomDoor;
                    break;
                case "BB":
                    Mode = Dal.Entities.DoorMode.AdditionalEntrance;
                    break;
                default:
                    Mode = Dal.Entities.DoorMode.Unspecified;
                    break;
            }
        }
    }
}
