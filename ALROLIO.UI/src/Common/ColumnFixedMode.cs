namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Where a grid column built from a ColumnDescription stays when the grid scrolls sideways.
	/// </summary>
	public enum ColumnFixedMode
	{
		None,
		Left,
		Right
	}
}
