namespace ALROLIO.Dal.Validation
{
    public interface IEntityValidator<TEntity>: ICommonEntityValidator
    {
        /// <summary>
        /// Returns one message for the whole entity, unlike the per-column ValidateEntity
        /// overloads.
        /// </summary>
        string GetError(TEntity entity);
        /// <summary>Проверка свойства(ев) по имени</summary>
        string ValidateEntity(TEntity entity, string columnName);
        // совместно с переопределением readonly свойства в XXXNullable ассоциированных с сущностью классов,
        // например, Case в public string CaseNullable { get { return Case; } }
        string ValidateEntity(TEntity entity, string columnName, object value);

    }
}
