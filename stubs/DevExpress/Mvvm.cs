// Stand-in for DevExpress.Mvvm (and the namespaces DevExpress.Mvvm.POCO, .UI, .UI.Interactivity
// that files import without using anything from them).
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>An ICommand that runs an action; CanExecute asks the optional predicate.</summary>
    public class DelegateCommand : ICommand
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public DelegateCommand(Action execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute();
        }

        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}

namespace DevExpress.Mvvm.POCO
{
    // Imported by a file of the project; nothing in it is used.
    internal static class NamespaceMarker { }
}

namespace DevExpress.Mvvm.UI
{
    // Imported by a file of the project; nothing in it is used.
    internal static class NamespaceMarker { }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    // Imported by a file of the project; nothing in it is used.
    internal static class NamespaceMarker { }
}
