/*
 * Reports data errors through IDataErrorInfo by handing each check to a validator stored on the
 * entity, cast to IEntityValidator<TEntity>, with the entity passed as TEntity. When no validator
 * is attached, every check returns null, which means no error.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using ALROLIO.Dal.Validation;

namespace ALROLIO.Dal.Common
{
	/// <summary>
	/// Entity base implements IDataErrorInfo
	/// </summary>
	public class EntityBase<TEntity> :
		IDataErrorInfo, IEntityBase
		where TEntity : class
    {

        #region IDataErrorInfo members

		string IDataErrorInfo.Error
		{
			get
			{
				// A null Error means "no error", so an entity without a validator counts as valid.
				if (((IEntityBase)this).Validator == null)
				{
					return null;
				}

				return (((IEntityBase)this).Validator as IEntityValidator<TEntity>).GetError(this as TEntity);
			}
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				if (((IEntityBase)this).Validator != null)
				{
					return (((IEntityBase)this).Validator as IEntityValidator<TEntity>).ValidateEntity(this as TEntity, columnName);
				}
				return null;
			}
		}

        #endregion

        #region IEntityBase

		/// <summary>
		/// This is an explicit member, reachable only through an IEntityBase reference, which is
		/// why each member casts this first.
		/// </summary>
		ICommonEntityValidator IEntityBase.Validator { get; set; }

		Type IEntityBase.EntityType => typeof(TEntity);

        #endregion

        #region Public


		/// <summary>
		/// Validate entity specified column with specified value
        /// Example: validation of new value
		/// </summary>
		public string Validate(string columnName, object value)
		{
			if (((IEntityBase)this).Validator == null)
			{
				return null;
			}

			// This passes a value along with the column, unlike the indexer, which passes only the
			// entity and column.
			return (((IEntityBase)this).Validator as IEntityValidator<TEntity>).ValidateEntity(this as TEntity, columnName, value);
		}

		#endregion
        #region Common

		public static bool IsNew(int entityId)
		{
			// Only an id of 0 counts as new. For example, IsNew(0) is true, while IsNew(5) and
			// IsNew(-1) are false.
			return entityId == 0;
		}

		#endregion
	}
}
