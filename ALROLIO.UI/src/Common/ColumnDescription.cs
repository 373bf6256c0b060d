using System;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// A grid column to build at run time (GridControlHelper.BuildGridColumns): the bound field,
	/// its headers, value type, fixed position and filter captions.
	/// </summary>
	public class ColumnDescription
	{
		public string FieldName { get; set; }

		public string Header { get; set; }

		/// <summary>Second header, for a corner column that names both the rows and the columns.</summary>
		public string SecondaryHeader { get; set; }

		public Type DataType { get; set; }

		public ColumnFixedMode FixedMode { get; set; }

		public ColumnFilterMenuDescription FilterMenuTemplate { get; set; }
	}
}
