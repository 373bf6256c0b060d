/*
 * Holds a user's personal details as an ordered entity validated through EntityBase. The
 * attributes set length limits and required names, store the photo bytes in an image-typed column,
 * and exclude the User link from mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
	public class UserDetail : OrderedEntity<UserDetail>
	{
		public int UserDetailId { get; set; }

		/// <summary>
		/// Required rejects a null or empty name, and StringLength rejects one or two characters.
		/// For example, "Al" fails, while a name of 3 to 100 characters passes.
		/// </summary>
		[StringLength(100, MinimumLength=3)]
		[Required]
		public string FirstName { get; set; }

		[StringLength(100, MinimumLength=3)]
		[Required]
		public string LastName { get; set; }

		[StringLength(200)]
		public string Address { get; set; }

		[StringLength(200)]
		public string Email { get; set; }

		[StringLength(50)]
		public string PhoneFirst { get; set; }

		[StringLength(50)]
		public string PhoneSecond { get; set; }

		public DateTime? BirthDate { get; set; }

		public bool? MaleGender { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "image")]
		public byte[] Photo { get; set; }

		[StringLength(200)]
		public string Salutation { get; set; }

		[StringLength(200)]
		public string Detail1 { get; set; }

		[StringLength(200)]
		public string Detail2 { get; set; }

		[StringLength(200)]
		public string Detail3 { get; set; }

		[StringLength(200)]
		public string Detail4 { get; set; }

		[StringLength(200)]
		public string Detail5 { get; set; }

		[StringLength(200)]
		public string Detail6 { get; set; }

		#region Navigation Properies

		/// <summary>
		/// Because this is not mapped, User is never filled from the database through this entity,
		/// so code must assign it itself.
		/// </summary>
		[System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public User User { get; set; }

		#endregion
		/// <summary>
		/// The constructor is protected, so instances cannot be created with new from outside this
		/// class or its subclasses.
		/// </summary>
		protected UserDetail() { }
	}
}
