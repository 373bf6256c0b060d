namespace ALROLIO.Dal.Validation
{
    public interface ICommonEntityValidator
    {
        /// <summary>
        /// Non-generic, so IEntityBase can hold a validator for any entity type.
        /// </summary>
        bool IsValid { get; }
    }
}
