/*
 * Base contract exposing an entity's attached validator and its runtime type.
 */
using System;
using ALROLIO.Dal.Validation;

namespace ALROLIO.Dal.Common
{
    public interface IEntityBase
    {
        ICommonEntityValidator Validator { get; set; }
        Type EntityType { get; }
    }
}
