/*
 * Recognises unit label text made of AES, SN, MAC and TYPE lines, in that order. Bytes inside each
 * value may be separated by ':', '.' or '/'. ApplyMatch fills the three byte items and maps the
 * decimal type code to an ALROLIOUnitType. The parsed values are exposed both as Items for display
 * and as typed properties.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Functionality.Common.QrScanner;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeModels
{
    public sealed class UnitQrScanResultModel: ScanResultModel
    {
        /// <summary>
        /// A type item whose display text joins the scanned code with the formatted unit type.
        /// </summary>
        class UnitTypeScanResultItem: ScanResultItem<ALROLIOUnitType>
        {
            public UnitTypeScanResultItem() : base(ScanQrCodeDialogStrings.UnitResultLabel_Type)
            {
            }

            /// <summary>
            /// For example, a raw value of "2" displays as "2 - " followed by Value.Format(). An
            /// empty raw value shows nothing instead of formatting the default enum value.
            /// </summary>
            public override string Text => string.IsNullOrEmpty(RawValue) ? string.Empty : $"{RawValue} - {Value.Format()}";
        }

        const string SerialNumberPrefix = "SN";
        const string MacAddressPrefix = "MAC";
        const string AesCodePrefix = "AES";
        const string TypePrefix = "TYPE";

        /// <summary>
        /// The separator is chosen per position, so mixed text such as "0A.1B/2C:3D" also matches.
        /// </summary>
        const string SerialNumberPattern = "([0-9A-F]{2}[:./]){3}[0-9A-F]{2}";
        const string MacAddressPattern = "([0-9A-F]{2}[:./]){5}[0-9A-F]{2}";
        const string AesCodePattern = "([0-9A-F]{2}[:./]){15}[0-9A-F]{2}";
        /// <summary>
        /// Only decimal digits are allowed, one or two of them, so codes range from 0 to 99 and
        /// "07" is read as 7.
        /// </summary>
        const string TypePattern = "[0-9]{1,2}";

        /// <summary>
        /// Groups 1, 3 and 5 hold the AES, serial number and MAC values, with their inner repeats
        /// in groups 2, 4 and 6. TypePattern has no inner group, so the type is group 7. These are
        /// the indices ApplyMatch reads.
        /// </summary>
        static readonly string InputPattern = string.Format(@"^{0}: ?({1})\r?\n{2}: ?({3})\r?\n{4}: ?({5})\r?\n{6}: ?({7})$",
            AesCodePrefix, AesCodePattern, SerialNumberPrefix, SerialNumberPattern, MacAddressPrefix, MacAddressPattern, TypePrefix, TypePattern);
        
        BytesResultItem _serialNumberItem = new BytesResultItem(ScanQrCodeDialogStrings.UnitResultLabel_Sn);
        BytesResultItem _macAddressItem = new BytesResultItem(ScanQrCodeDialogStrings.UnitResultLabel_Mac);
        BytesResultItem _aesCodeItem = new BytesResultItem(ScanQrCodeDialogStrings.UnitResultLabel_Aes);
        UnitTypeScanResultItem _unitTypeItem = new UnitTypeScanResultItem();

        public UnitQrScanResultModel() : base(InputPattern)
        {
        }

        public byte[] SerialNumber => _serialNumberItem.Value;

        public byte[] MacAddress => _macAddressItem.Value;

        public byte[] AesCode => _aesCodeItem.Value;

        public ALROLIOUnitType UnitType => _unitTypeItem.Value;

        public override IEnumerable<IScanResultItem> Items
        {
            get
            {
                yield return _serialNumberItem;
                yield return _macAddressItem;
                yield return _aesCodeItem;
                yield return _unitTypeItem;
            }
        }

        protected override void ApplyMatch(Match match)
        {
            var serialNumberStr = match.Groups[3].Value;
            var macStr = match.Groups[5].Value;
            var aesStr = match.Groups[1].Value;
            var typeStr = match.Groups[7].Value;

            _serialNumberItem.RawValue = serialNumberStr;
            _macAddressItem.RawValue = macStr;
            _aesCodeItem.RawValue = aesStr;
            _unitTypeItem.RawValue = typeStr;

            // This runs after all RawValue assignments. An unsupported code therefore throws with
            // the byte items already updated and the type item's Value unchanged.
            _unitTypeItem.Value = ParseUnitType(typeStr);
        }

        private ALROLIOUnitType ParseUnitType(string typeStr)
        {
            // The pattern guarantees one or two digits, so int.Parse always succeeds here.
            var typeValue = int.Parse(typeStr);

            // The label's models Cu (0), Lm (1), Rim (2), Lt2 (11, 12), Lt3 (13) and Ltu (14) are all the
            // door lock STE of ALROLIOUnitType; 3 is an unknown type. Codes 4–10 and 15–99 are rejected.
            switch (typeValue)
            {
                case 0:
                    return ALROLIOUnitType.STE;
                case 1:
                    return ALROLIOUnitType.STE;
                case 2:
                    return ALROLIOUnitType.STE;
                case 3:
                    return ALROLIOUnitType.UnspecifiedType;
                case 11:
                    return ALROLIOUnitType.STE;
                case 12:
                    return ALROLIOUnitType.STE;
                case 13:
                    return ALROLIOUnitType.STE;
                case 14:
                    return ALROLIOUnitType.STE;
                default:
                    throw new ArgumentException($"Unsupported unit type: {typeValue}");
            }
        }
    }
}
