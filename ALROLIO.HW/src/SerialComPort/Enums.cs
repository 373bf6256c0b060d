namespace ALROLIO.HW.SerialComPort
{
    public static class Enums
    {
        /// <summary>
        /// Connection type of a ComDataSet (ConectType). With LLB the length byte counts the data
        /// bytes only; the other types send the length of the whole frame.
        /// </summary>
        public enum Connect_Type : byte
        {
            LLB = 1
        }
    }
}
