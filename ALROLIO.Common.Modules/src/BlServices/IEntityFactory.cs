/*
 * Declares creation of IEntityBase reference-type entities, optionally passing each new instance
 * through an initializer action.
 */
using ALROLIO.Dal.Common;
using System;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface IEntityFactory
    {
        T CreateEntity<T>() where T : class, IEntityBase;
        T CreateEntity<T>(Action<T> initFunc) where T : class, IEntityBase;
    }
}
