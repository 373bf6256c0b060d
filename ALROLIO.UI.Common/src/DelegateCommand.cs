using System;
using System.Windows.Input;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// CanExecuteChanged of the delegate commands: raised by RaiseCanExecuteChanged and, as WPF
	/// re-queries commands, by CommandManager.RequerySuggested.
	/// </summary>
	public abstract class DelegateCommandBase
	{
		private EventHandler _canExecuteChanged;

		public event EventHandler CanExecuteChanged
		{
			add
			{
				_canExecuteChanged += value;
				CommandManager.RequerySuggested += value;
			}
			remove
			{
				_canExecuteChanged -= value;
				CommandManager.RequerySuggested -= value;
			}
		}

		public void RaiseCanExecuteChanged()
		{
			var handler = _canExecuteChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A command that calls the given delegates.
	/// </summary>
	public class DelegateCommand : DelegateCommandBase, ICommand
	{
		private readonly Action _execute;
		private readonly Func<bool> _canExecute;

		public DelegateCommand(Action execute, Func<bool> canExecute = null)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		public bool CanExecute()
		{
			return _canExecute == null || _canExecute();
		}

		public void Execute()
		{
			_execute();
		}

		bool ICommand.CanExecute(object parameter)
		{
			return CanExecute();
		}

		void ICommand.Execute(object parameter)
		{
			Execute();
		}
	}

	/// <summary>
	/// A command with a typed parameter; a null parameter is passed as default(T).
	/// </summary>
	public class DelegateCommand<T> : DelegateCommandBase, ICommand
	{
		private readonly Action<T> _execute;
		private readonly Func<T, bool> _canExecute;

		public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		public bool CanExecute(T parameter)
		{
			return _canExecute == null || _canExecute(parameter);
		}

		public void Execute(T parameter)
		{
			_execute(parameter);
		}

		bool ICommand.CanExecute(object parameter)
		{
			return CanExecute(parameter == null ? default(T) : (T)parameter);
		}

		void ICommand.Execute(object parameter)
		{
			Execute(parameter == null ? default(T) : (T)parameter);
		}
	}
}
