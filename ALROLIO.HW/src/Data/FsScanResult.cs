/*
 * Carries one fingerprint scan outcome: a result code, raw data bytes and a swipe number.
 */
namespace ALROLIO.HW.Data
{
    public class FsScanResult
    {
        public FingerscanMessage ResultCode { get; set; }

        public byte[] FsData { get; set; }

        public int SwipeNumber { get; set; }
    }
}
