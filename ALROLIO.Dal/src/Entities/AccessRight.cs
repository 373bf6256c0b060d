namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// права доступа
    /// </summary>
    public enum AccessRight
    {
        /// <summary>
        /// нет
        /// </summary>
        No = 0,

        /// <summary>
        /// Explicit numbers; changing them changes what existing numeric values mean.
        /// </summary>
        Individual = 1,

        PersonAddit1 = 2,

        PersonAddit2 = 3,

        Admin = 4,

        FsPlus = 5
    }
}
