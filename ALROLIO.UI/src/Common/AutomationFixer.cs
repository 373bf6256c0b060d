using System;
using System.Windows.Automation;
using System.Windows.Threading;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Removes the UI Automation event handlers registered in this process, which keep WPF
	/// building automation data for the large grids. StartRemoveAutomationClients repeats it
	/// while the application runs.
	/// </summary>
	public static class AutomationFixer
	{
		private static readonly TimeSpan RepeatInterval = TimeSpan.FromSeconds(30);
		private static DispatcherTimer _timer;

		public static void StartRemoveAutomationClients(Dispatcher dispatcher)
		{
			RemoveAutomationClients(dispatcher);
			if (_timer != null)
				return;
			_timer = new DispatcherTimer(RepeatInterval, DispatcherPriority.Background,
				(s, e) => RemoveAutomationClients(dispatcher), dispatcher);
			_timer.Start();
		}

		public static void RemoveAutomationClients(Dispatcher dispatcher)
		{
			dispatcher.BeginInvoke(new Action(Automation.RemoveAllEventHandlers), DispatcherPriority.Background);
		}
	}
}
