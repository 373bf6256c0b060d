/*
 * Recognises eKey QR text with an SN line of 4 bytes and a KEY line of 16 bytes. The matched text
 * is stored in two byte items, which are exposed as Items and combined into EKeyData.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ALROLIO.UI.Functionality.Common.Keys;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Functionality.Common.QrScanner;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeModels
{
    public sealed class EkeyQrScanResultModel: ScanResultModel
    {
        const string SerialNumberPrefix = "SN";
        const string KeyPrefix = "KEY";

        /// <summary>
        /// Only uppercase hex is accepted, with one optional space after each colon and either LF
        /// or CRLF between the lines. Group 1 is the whole serial number and group 3 the whole key;
        /// groups 2 and 4 are the repeated inner bytes. For example, "SN: 0A:1B:2C:3D" puts
        /// "0A:1B:2C:3D" in group 1.
        /// </summary>
        static readonly string InputPattern = string.Format(@"^{0}: ?({1})\r?\n{2}: ?({3})$",
            SerialNumberPrefix, "([0-9A-F]{2}:){3}[0-9A-F]{2}", KeyPrefix, "([0-9A-F]{2}:){15}[0-9A-F]{2}");

        BytesResultItem _serialNumberItem = new BytesResultItem(ScanQrCodeDialogStrings.EkeyResultLabel_Sn);
        BytesResultItem _keyItem = new BytesResultItem(ScanQrCodeDialogStrings.EkeyResultLabel_Key);

        public EkeyQrScanResultModel() : base(InputPattern)
        {
        }

        /// <summary>
        /// A new EKeyData is built on every read from the items' current values.
        /// </summary>
        public EKeyData Data => new EKeyData {SerialNumber = _serialNumberItem.Value, Key = _keyItem.Value};

        public override IEnumerable<IScanResultItem> Items
        {
            get
            {
                yield return _serialNumberItem;
                yield return _keyItem;
            }
        }

        protected override void ApplyMatch(Match match)
        {
            var serialNumberStr = match.Groups[1].Value;
            var keyStr = match.Groups[3].Value;

            _serialNumberItem.RawValue = serialNumberStr;
            _keyItem.RawValue = keyStr;
        }
    }
}
