using System.ComponentModel.DataAnnotations;
using ALROLIO.Dal.Validation;

namespace ALROLIO.Dal.Common
{
	/// <summary>
    /// Entity that has Order property for catalogs
    /// </summary>
	public class OrderedEntity<TEntity> : EntityBase<TEntity>, IOrderedEntity
		where TEntity : class
	{
		/// <summary>
		/// Position of the entity in catalog listings.
		/// </summary>
		public long Order { get; set; }
	}
}
