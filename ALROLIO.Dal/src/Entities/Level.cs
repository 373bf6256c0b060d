/*
 * Persisted level entity that has a number and owns a list of rooms; the constructor starts every
 * instance with an empty room list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
    public class Level : EntityBase<Level>
    {
        [Key]
        public int LevelId { get; set; }
        public int Number { get; set; }
        public IList<Room> Rooms { get; set; }

        protected Level()
        {
            Rooms = new List<Room>();
        }
    }
}
