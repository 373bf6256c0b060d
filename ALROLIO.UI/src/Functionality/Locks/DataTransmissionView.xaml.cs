/*
 * Code-behind for the lock data transmission grid. When the view loads, it asks its view model to
 * get ready, and the view model hands the lock item list back through Bind. After each operation
 * the view model calls Refresh. Data source changes are wrapped in grid update calls. The header
 * checkbox change is forwarded to a shared helper, and the editor event is filtered for two
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ALROLIO.UI.Common;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for DataTransmissionView.xaml
    /// </summary>
    public partial class DataTransmissionView : FunctionalityView
    {
        /// <summary>
        /// Filled once in the constructor with every grid column whose IsEnabled value is false at
        /// that time.
        /// </summary>
        private readonly List<GridColumn> _runTimeStateColumns = new List<GridColumn>();
        public DataTransmissionView()
        {
            InitializeComponent();

            foreach (var col in _locksGrid.Columns)
            {
                var isColEnabled = Convert.ToBoolean(col.GetValue(IsEnabledProperty));
                if (isColEnabled == false)
                {
                    _runTimeStateColumns.Add(col);
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when DataContext is missing or is some other type, so
        /// it can only be read after the view model has been attached.
        /// </summary>
        protected new DataTransmissionViewModel Model
        {
            get
            {
                var model = (DataContext as DataTransmissionViewModel);

                if (model == null)
                    throw new InvalidOperationException();
                return model;
            }
        }

        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            // OnViewReady builds the item list and calls Bind on this view, so the grid receives
            // its ItemsSource during this call.
            Model.OnViewReady();
            _locksGrid.ChangeClickedColumnOnly = true;
        }

        internal void BeginUpdate()
        {
            _locksGrid.BeginDataUpdate();
        }

        internal void EndUpdate()
        {
            _locksGrid.EndDataUpdate();
        }

        internal void Refresh()
        {
            _locksGrid.RefreshData();
            _locksGrid.UpdateLayout();
        }


        internal void Bind(object dataSource)
        {
            // The try/finally keeps BeginUpdate and EndUpdate paired even if assigning ItemsSource
            // throws, so the grid is not left in data update mode.
            BeginUpdate();
            try
            {
                _locksGrid.ItemsSource = dataSource;
                _locksGrid.UpdateLayout();
            }
            finally
            {
                EndUpdate();
            }
        }

        private void chbCheckingHeader_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            GridControlHelper.SetCheckingColumnValue(_locksGrid, e);
        }

        private void _locksGridView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // The editor is cancelled for exactly two columns: the include-in-batch column and the
            // force-full-programming column. Every other column opens its editor normally.
            e.Cancel = canCheckColumn(e.Column);
        }

        private bool canCheckColumn(GridColumn col)
        {
            return (col == _includeToPrgBatch) || (col == _forceFullProg);
        }
    }
}
