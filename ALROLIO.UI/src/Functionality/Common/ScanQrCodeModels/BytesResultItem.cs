/*
 * A scan result item whose byte-array Value is recomputed through KeyHelper.ToBytes every time the
 * raw text is set, keeping the two in step.
 */
using ALROLIO.UI.Functionality.Common.QrScanner;
using ALROLIO.UI.Functionality.Common.Keys;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeModels
{
    public class BytesResultItem: ScanResultItem<byte[]>
    {
        public BytesResultItem(string label) : base(label)
        {
        }

        public override string RawValue
        {
            get => base.RawValue;
            set
            {
                base.RawValue = value;
                Value = KeyHelper.ToBytes(value);
            }
        }
    }
}
