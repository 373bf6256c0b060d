/*
 * Code-behind for the lock grid. It keeps at most one row checked: checking a row clears every
 * other row first. Once the view has loaded, it sizes the selection column to its content and then
 * locks that width.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;


namespace ALROLIO.UI.Functionality.Common.SelectLock
{
    public partial class AllocateLockDialog
    {
        public AllocateLockDialog()
        {
            InitializeComponent();

            var view = _locksGrid.View as TableView;
            view.Loaded += (sender, args) =>
            {
                // The column is fitted once, then best fit and resizing are switched off so the
                // width cannot change afterwards.
                view.BestFitColumn(_selectedColumn);
                _selectedColumn.AllowBestFit = DefaultBoolean.False;
                _selectedColumn.AllowResizing = DefaultBoolean.False;
                _selectedColumn.FixedWidth = true;
            };

            view.CellValueChanging += OnCellValueChanging;
        }
        
        AllocateLockViewModel ViewModel => (AllocateLockViewModel)DataContext;

        IEnumerable<LockExtension> Items => ViewModel.DataSource;

        private void OnCellValueChanging(object sender, CellValueChangedEventArgs cellValueChangedEventArgs)
        {
            LockExtension extension = cellValueChangedEventArgs.Row as LockExtension;
            // The hard cast means the boolean selection column is the only cell edited through
            // this handler.
            bool value = (bool)cellValueChangedEventArgs.Value;

            // Unchecking only clears this row, which can leave nothing selected.
            // AllocateLockViewModel then keeps its allocate command disabled.
            if (value)
            {
                // Deselect old data item
                foreach (LockExtension itemExtension in Items)
                {
                    if (itemExtension.Selected)
                    {
                        itemExtension.Selected = false;
                    }
                }
            }

            // This re-applies the new value after the loop has cleared every row, including this
            // one.
            extension.Selected = value;
        }
    }
}
