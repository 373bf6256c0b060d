using System;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Captions of a column's filter drop-down: one for "all values" and one per value.
	/// </summary>
	public class ColumnFilterMenuDescription
	{
		public string AllValuesCaption { get; set; }

		public Tuple<string, object>[] Captions { get; set; }
	}
}
