/*
 * Persisted change-log row recording a table name, entity id, change kind, a string payload, a
 * time point, an optional lock id and two slot numbers; RelatedEntity is carried in memory only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
	public class DeltaLogEntry : EntityBase<DeltaLogEntry>
	{
		public int DeltaLogEntryId { get; set; }
		
		[StringLength(50), Required]
		public virtual string TableName { get; set; }

		public virtual int ChangeType { get; set; }

		public virtual int EntityId { get; set; }

		public virtual string BoundData { get; set; }

		public virtual long TimePoint { get; set; }

		public virtual int? LockId { get; set; }

		public virtual int SlotNr1 { get; set; }

		public virtual int SlotNr2 { get; set; }
		
		[NotMapped]
		public IIdentity RelatedEntity { get; set; }

		/// <summary>
		/// Typed view over the stored ChangeType int; the casts go both ways, so an int with no
		/// matching enum member still round-trips unchanged.
		/// </summary>
		[NotMapped]
		public virtual DeltaChangeType DeltaChangeType
		{
			get
			{
				return (DeltaChangeType)ChangeType;
			}
			set
			{
				ChangeType = (int)value;
			}
		}

		protected DeltaLogEntry()
		{
		}
	}
}
