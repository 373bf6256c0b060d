namespace ALROLIO.HW.SerialComPort
{
    /// <summary>
    /// Result of a serial send or receive: ComProtocol.Data_Transmit treats 1 as done and 2 as a
    /// failed try.
    /// </summary>
    public enum Status : byte
    {
        FDONE = 1,
        FERR = 2,
        FERR_PORT = 0xFF
    }
}
