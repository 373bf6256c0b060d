/*
 * A button whose click opens its own context menu under itself. Callers fill that menu through
 * MenuItems, AddMenuItem and AddSeparator and empty it with ClearMenuItems.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ALROLIO.UI.Controls
{
	/// <summary>
	/// A button that drops down a menu of actions (the current screen's view actions).
	/// </summary>
	public class DropDownButton : Button
	{
		private readonly ContextMenu _menu = new ContextMenu();

		public DropDownButton()
		{
			Content = "\u25BC";
			// The menu is placed against this button, so it opens directly below it.
			_menu.PlacementTarget = this;
			_menu.Placement = PlacementMode.Bottom;
		}

		public ItemCollection MenuItems
		{
			get { return _menu.Items; }
		}

		public void ClearMenuItems()
		{
			_menu.Items.Clear();
		}

		public void AddSeparator()
		{
			_menu.Items.Add(new Separator());
		}

		public void AddMenuItem(string caption, ICommand command)
		{
			_menu.Items.Add(new MenuItem { Header = caption, Command = command });
		}

		protected override void OnClick()
		{
			base.OnClick();
			// With no items, a click only runs the base handling and no empty menu pops up.
			if (_menu.Items.Count > 0)
				_menu.IsOpen = true;
		}
	}
}
