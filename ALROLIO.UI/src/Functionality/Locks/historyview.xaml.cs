/*
 * Code-behind for the history grid. HistoryViewModel brackets each reload between BeginFillData
 * and EndFillData, which suspend and resume grid updates, and the grid's context menu is
 * suppressed.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using ALROLIO.Common.Extensions;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks {
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : FunctionalityView
    {
        public HistoryView()
        {
            InitializeComponent();
        }

        internal void BeginFillData()
        {
            historyGrid.BeginDataUpdate();
        }

        internal void EndFillData()
        {
            historyGrid.EndDataUpdate();
        }

        private void TableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Marking the event handled keeps the grid menu from opening.
            e.Handled = true;
        }
        
        private void TableView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
        }
        
    }
}
