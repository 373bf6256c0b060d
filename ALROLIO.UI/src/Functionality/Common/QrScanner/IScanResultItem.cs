/*
 * A labelled text item from a scan result that can be cleared.
 */
namespace ALROLIO.UI.Functionality.Common.QrScanner
{
    public interface IScanResultItem
    {
        string Label { get; }

        string Text { get; }

        void Clear();
    }
}
