/*
 * Reads a fingerprint file as fixed-width 3028-character records: a 5-character slot number, a
 * 21-character id, a 3000-character template and a 2-character trailer. Load keeps only records
 * whose id field is not empty according to ParseHelper.IsEmpty. For kept records, the id is
 * trimmed and the template is converted to bytes. A conversion failure becomes a ParseException
 * naming the field, which Load passes to ExceptionHelper with the record offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed  class FingerprintData
    {
        public string FsId { get; private set; }

        public byte[] FsTemplate { get; private set; }

        private RawData _slotNum;
        private RawData _fsId;
        private RawData _fsTemplate;
        private RawData _crc;

        public static IList<FingerprintData> Load(string filePath)
        {
            string data = File.ReadAllText(filePath);
            int posInFile = 0;
            var list = new List<FingerprintData>();
            try
            {
                // The step of 3028 equals 5+21+3000+2. A shorter tail makes Substring throw.
                for (; posInFile < data.Length; posInFile += 3028)
                {
                    var datum = Parse(data.Substring(posInFile, 3028));
                    // Empty slots are dropped, so list indexes do not match slot positions in the
                    // file.
                    if (!datum.IsEmpty)
                    {
                        list.Add(datum);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.RaiseMigrationException(filePath, posInFile, ex);
            }
            return list;
        }

        private bool IsEmpty
        {
            get { return ParseHelper.IsEmpty(_fsId.Data); }
        }

        private static FingerprintData Parse(string data)
        {
            var result = new FingerprintData();

            int startPos = 0;
            result._slotNum = ParseHelper.ReadRawData(data, ref startPos, 5);
            result._fsId = ParseHelper.ReadRawData(data, ref startPos, 21);
            result._fsTemplate = ParseHelper.ReadRawData(data, ref startPos, 3000);
            result._crc = ParseHelper.ReadRawData(data, ref startPos, 2);

            // Empty records skip ParseRawData, leaving FsId and FsTemplate null.
            if (!result.IsEmpty)
            {
                result.ParseRawData();
            }

            return result;
        }

        private void ParseRawData()
        {
            // Trimming strips padding from the 21-character field, so FsId can be compared by
            // plain string equality.
            FsId = _fsId.Data.Trim();
            ParseFsTemplate();
        }

        private void ParseFsTemplate()
        {
            try
            {
                FsTemplate = ParseHelper.ParseBytes(_fsTemplate.Data);
            }
            catch (Exception)
            {
                // The original exception is dropped. ExceptionHelper adds the record's file offset
                // to this Position when it builds the message.
                throw new ParseException("FsTemplate", _fsTemplate.Data, _fsTemplate.Position);
            }
        }
    }
}
