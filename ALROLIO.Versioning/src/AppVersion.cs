namespace ALROLIO.Versioning {

	/// <summary>
	/// The edition of the program. Stored as an int (Settings.DbVersion), so the values must stay fixed.
	/// Zero is no edition.
	/// </summary>
	public enum AppVersion {
		Light = 1,
		System = 2,
		SystemPlus = 3,

		// Names that the hardware and UI code compares a version with, but that no edition strategy reports.
		Enterprise = 4,
		FiftySix = 5,
		FiftyEight = 6,
		HTL = 7,
		Two = 8,
		ZALBETOR = 9,
		Premium3 = 10,
		UserInterval96 = 11,
		v2011 = 12
	}

}
