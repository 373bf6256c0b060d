/*
 * Recognises transponder QR text made of TYPE, SN and KEY lines. The type is a hex byte, the
 * serial number has 10 bytes and the key has 16. ApplyMatch stores each part in its item; the two
 * byte items convert themselves, while the type byte is parsed here. Data combines all three into
 * a new TransponderData on each read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ALROLIO.UI.Functionality.Common.Keys;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Functionality.Common.QrScanner;
using System.Globalization;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeModels
{
    public sealed class TransponderQrScanResultModel: ScanResultModel
    {
        const string SerialNumberPrefix = "SN";
        const string KeyPrefix = "KEY";
        const string TypePrefix = "TYPE";

        /// <summary>
        /// The lines must come in the order TYPE, SN, KEY. Group 1 is the type, group 2 the serial
        /// number and group 4 the key; groups 3 and 5 are inner repeats.
        /// </summary>
        static readonly string InputPattern = string.Format(@"^{0}: ?({1})\r?\n{2}: ?({3})\r?\n{4}: ?({5})$",
            TypePrefix, "[0-9A-F]{1,2}", SerialNumberPrefix, "([0-9A-F]{2}:){9}[0-9A-F]{2}", KeyPrefix, "([0-9A-F]{2}:){15}[0-9A-F]{2}");

        BytesResultItem _serialNumberItem = new BytesResultItem(ScanQrCodeDialogStrings.TransponderResultLabel_Sn);
        BytesResultItem _keyItem = new BytesResultItem(ScanQrCodeDialogStrings.TransponderResultLabel_Key);
        ScanResultItem<byte> _typeItem = new ScanResultItem<byte>(ScanQrCodeDialogStrings.TransponderResultLabel_Type);

        public TransponderQrScanResultModel() : base(InputPattern)
        {
        }

        public TransponderData Data => new TransponderData {SerialNumber = _serialNumberItem.Value, Key = _keyItem.Value, Type = _typeItem.Value};

        public override IEnumerable<IScanResultItem> Items
        {
            get
            {
                yield return _serialNumberItem;
                yield return _keyItem;
                yield return _typeItem;
            }
        }

        protected override void ApplyMatch(Match match)
        {
            var serialNumberStr = match.Groups[2].Value;
            var keyStr = match.Groups[4].Value;
            var typeStr = match.Groups[1].Value;

            _serialNumberItem.RawValue = serialNumberStr;
            _keyItem.RawValue = keyStr;
            _typeItem.RawValue = typeStr;

            // The type is parsed as hex, so "1F" gives 31. At most two hex digits means the
            // largest value is "FF", which is 255 and always fits a byte.
            _typeItem.Value = Byte.Parse(typeStr, NumberStyles.HexNumber);
        }
    }
}
