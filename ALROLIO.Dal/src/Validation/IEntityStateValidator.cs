/*
 * Adds to IEntityValidator a check of a separate state object that returns a list of strings.
 */
using System.Collections.Generic;

namespace ALROLIO.Dal.Validation
{
    public interface IEntityStateValidator<TEntity, TEntityState>: IEntityValidator<TEntity>, ICommonEntityValidator
    {
        IList<string> ValidateEntityState(TEntityState entityState);

    }
}
