namespace ALROLIO.HW
{
    /// <summary>
    /// Raw unit kinds as a lock reports them (MapRawUnitType in HardwareCore.Export.cs).
    /// </summary>
    internal enum RawUnitType : byte
    {
        Lock = 0,
        WallReader = 1,
        GuestNode = 2,
        GuestLock = 3,
        WallReaderSC = 4,
        EcoNode_v07_DELTA = 5
    }
}
