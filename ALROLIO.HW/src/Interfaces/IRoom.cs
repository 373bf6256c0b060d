namespace ALROLIO.HW.Interfaces
{
    /// <summary>
    /// One room of the hotel setup export and the lock fitted to it.
    /// </summary>
    public interface IRoom
    {
        int Number { get; }

        string HotelKey { get; }

        string LockName { get; }

        byte[] LockSerialNumber { get; }

        byte[] LockMacAddress { get; }

        ILevel Level { get; }
    }
}
