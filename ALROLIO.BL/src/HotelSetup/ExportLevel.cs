/*
 * Plain data holder for one exported floor: its number, real room count and room list.
 */
using System.Collections.Generic;

using ALROLIO.HW.Interfaces;

namespace ALROLIO.BL.HotelSetup
{
    class ExportLevel : ILevel
    {
        public int Number { get; set; }
        public int RealRoomsCount { get; set; }
        public IList<IRoom> Rooms { get; set; }
    }
}
