using System;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Functionality.Common
{
    /// <summary>
    /// Lets the view model decide whether a check box may change: each handled CheckEdit passes
    /// its new value to a view model method, and the change is cancelled when that returns false.
    /// The view model is the view's DataContext at the time of the change.
    /// </summary>
    public class CheckEditValueChangingHandler<TViewModel> where TViewModel : class
    {
        private readonly FrameworkElement _view;

        public CheckEditValueChangingHandler(FrameworkElement view)
        {
            _view = view;
        }

        public CheckEditValueChangingHandler<TViewModel> Handle(CheckEdit checkEdit, Func<TViewModel, bool, bool> allowChange)
        {
            checkEdit.EditValueChanging += (sender, e) =>
            {
                var viewModel = _view.DataContext as TViewModel;
                if (viewModel == null)
                    return;
                // An undetermined (null) state counts as unchecked.
                var newValue = e.NewValue as bool? ?? false;
                if (!allowChange(viewModel, newValue))
                    e.IsCancel = true;
            };
            return this;
        }
    }
}
