using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Common.ExceptionHandling;
using Msg = ALROLIO.Localization.LocalizationFiles.Common.UiCommon;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// Runs an action on a worker thread while showing a message and a running progress bar.
	/// ShowDialog returns true when the action completed, false when it failed or was cancelled.
	/// A failure goes to errorHandler; when there is none or it returns false, the failure is
	/// shown to the user.
	/// </summary>
	public class WaitDialog : Window
	{
		private readonly Action _action;
		private readonly Action _cancelAction;
		private readonly Func<Exception, bool> _errorHandler;
		private readonly Button _cancelButton;
		private bool _running;
		private bool _cancelled;

		public WaitDialog(Action action, Action cancelAction, Func<Exception, bool> errorHandler, string message, bool allowCancel)
		{
			_action = action;
			_cancelAction = cancelAction;
			_errorHandler = errorHandler;

			Title = Msg.WaitDialog_Title;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			ResizeMode = ResizeMode.NoResize;
			SizeToContent = SizeToContent.WidthAndHeight;
			ShowInTaskbar = false;

			var panel = new StackPanel { Margin = new Thickness(12), MinWidth = 300 };
			panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
			panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 16, Margin = new Thickness(0, 10, 0, 0) });
			_cancelButton = new Button
			{
				Content = Msg.WaitDialog_CancelButtonCaption,
				HorizontalAlignment = HorizontalAlignment.Right,
				MinWidth = 80,
				Margin = new Thickness(0, 10, 0, 0),
				Visibility = allowCancel ? Visibility.Visible : Visibility.Collapsed
			};
			_cancelButton.Click += (s, e) => cancel();
			panel.Children.Add(_cancelButton);
			Content = panel;

			Loaded += (s, e) => start();
		}

		private void start()
		{
			_running = true;
			var thread = new Thread(() =>
			{
				Exception error = null;
				try
				{
					_action();
				}
				catch (Exception ex)
				{
					error = ex;
				}
				Dispatcher.BeginInvoke(new Action(() => finish(error)));
			});
			thread.IsBackground = true;
			thread.Start();
		}

		private void finish(Exception error)
		{
			_running = false;
			if (error != null && (_errorHandler == null || !_errorHandler(error)))
				error.HandleUiNotify();
			if (IsVisible)
				DialogResult = error == null && !_cancelled;
		}

		/// <summary>
		/// With a cancel action the dialog waits for the action to end; without one it closes at once.
		/// </summary>
		private void cancel()
		{
			if (_cancelled)
				return;
			_cancelled = true;
			_cancelButton.IsEnabled = false;
			if (_cancelAction != null)
				_cancelAction();
			else
				DialogResult = false;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing the window while the action runs counts as Cancel, if cancelling is allowed.
			if (_running && !_cancelled && DialogResult == null)
			{
				e.Cancel = true;
				if (_cancelButton.Visibility == Visibility.Visible)
					cancel();
			}
			base.OnClosing(e);
		}
	}
}
