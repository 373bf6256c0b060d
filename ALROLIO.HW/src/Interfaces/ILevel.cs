using System.Collections.Generic;

namespace ALROLIO.HW.Interfaces
{
    /// <summary>
    /// One floor of the hotel setup export, with its rooms.
    /// </summary>
    public interface ILevel
    {
        int Number { get; }

        int RealRoomsCount { get; }

        IList<IRoom> Rooms { get; }
    }
}
