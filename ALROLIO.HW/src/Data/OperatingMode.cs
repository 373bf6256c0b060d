namespace ALROLIO.HW.Data
{
    /// <summary>
    /// Operating mode of a guest card (IGuestCard.OperatingMode).
    /// </summary>
    public enum OperatingMode
    {
        ClassicalCardOperation = 1
    }
}
