/*
 * Level setup model: a number, a real room count stored apart from Rooms, and a room list that
 * starts empty.
 */
using System.Collections.Generic;

namespace ALROLIO.Dal.Entities
{
    public class LevelSetup
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public int RealRoomsCount { get; set; }
        public IList<RoomSetup> Rooms { get; set; } = new List<RoomSetup>();
    }
}
