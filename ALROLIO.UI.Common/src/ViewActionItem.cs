/*
 * Describes one entry of a screen's view actions list: either a caption with its command, or a
 * separator.
 */
using System.Windows.Input;
using ALROLIO.Common;

namespace ALROLIO.UI.Common
{
	public class ViewActionItem
	{
		public string Caption { get; set; }
		public ICommand Command { get; set; }
		public bool IsSeparator { get; set; }
	}
}
