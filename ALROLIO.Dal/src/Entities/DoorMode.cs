using System.ComponentModel;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// режим дверного замка
    /// </summary>
    public enum DoorMode
    {
        /// <summary>не выбран</summary>
        [Description("не выбран")]
        Unspecified = 0,

        /// <summary>дверь в номер</summary>
        [Description("дверь в номер")]
        RoomDoor = 1,

        /// <summary>дополнительный вход</summary>
        [Description("дополнительный вход")]
        AdditionalEntrance =2
    }
}
