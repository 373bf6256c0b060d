/*
 * Per-lock outcome record from ExportLocks: success flag, the programming item, its name and
 * serial number, and a result message.
 */
namespace ALROLIO.Common.Modules.BlServices
{
    public class LockExportResult
    {
        public bool IsSuccess { get; set; }
        public Common.ILockPrgItem Item { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string ResultMessage { get; set; }
    }
}
