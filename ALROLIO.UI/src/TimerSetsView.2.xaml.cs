/*
 * Shows a grid with one row per interval, two fixed columns (position number and period), and one
 * boolean unbound column per timer, built from the timer property descriptors of a bound
 * IntervalToTimerRelationList. BindData rebuilds the columns and subscribes to the list's
 * TimerAdded and TimerRemoved events so that columns are added or removed as timers change. Each
 * timer column keeps its descriptor in Tag, which rename, select and selection-sync code use to
 * map a column back to its timer. Column Name separates the period, numeric and guest-timer
 * columns from plain timer columns, and the menu, filter, editor and checkbox rules all test those
 * names. The focused column decides the view model's SelectedTimer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Localization;
using ALROLIO.UI.Functionality.TimerSets;

namespace ALROLIO.UI
{
    public partial class TimerSetsView
    {
        /// <summary>
        /// These names are assigned as column Name values and later compared against them, so every
        /// name-based rule in the view depends on them staying distinct.
        /// </summary>
        private const string PeriodColumnName = "periodCol";
        private const string GuestTimerColumnName = "guestTimerCol";
        private const string NumericColumnName = "numCol";

        private IntervalToTimerRelationList _intervRelList;

        public TimerSetsView()
        {
            InitializeComponent();

            // Blocks cell changes on rows whose interval day range is Nothing, in every column.
            timersGrid.AllowCellChange = (r, c) => allowCheckboxesAtRow(r);
            // Column-wide changes are allowed for every column except period and numeric, so the
            // guest timer column is included.
            timersGrid.AllowColumnChange = c => isTimerColumn(c);
        }
                
        private TimerSetsViewModel TimerSetsViewModel
        {
            get { return (TimerSetsViewModel)ViewModel; }
        }

        internal void BindData(IntervalToTimerRelationList intervRelList)
        {
            // Handlers are attached only when a different list arrives, so rebinding the same list
            // does not subscribe twice.
            if (_intervRelList != intervRelList)
            {
                _intervRelList = intervRelList;                                       

                _intervRelList.TimerAdded += _intervRelList_TimerAdded;
                _intervRelList.TimerRemoved += _intervRelList_TimerRemoved;                                            
            }
                                
            timersGrid.BeginDataUpdate();
            try
            {    
                // The grid is detached from its rows while columns are rebuilt and reattached at
                // the end, once every column exists.
                timersGrid.ItemsSource = null;
                timersGrid.Columns.BeginUpdate();

                timersGrid.Columns.Clear();

                // add numeric column (row identifier)
                var numColumn = new DevExpress.Xpf.Grid.GridColumn()
                                    {
                                        AllowGrouping = DevExpress.Utils.DefaultBoolean.True,
                                        AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.True,
                                        AllowMoving = DevExpress.Utils.DefaultBoolean.True,
                                        AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                                        FieldName = "Position",
                                        Header = LocalizationFiles.UI.TimerSetsViewStrings.NumericColumnHeader,
                                        Name = NumericColumnName,
                                        Fixed = DevExpress.Xpf.Grid.FixedStyle.Near,
                                        Width = 40,
                                    };
                numColumn.CellStyle = (System.Windows.Style)FindResource("NumericCellStyle");
                timersGrid.Columns.Add(numColumn);

                // add Period column
                var periodColumn =
                    new DevExpress.Xpf.Grid.GridColumn
                        {
                            AllowGrouping = DevExpress.Utils.DefaultBoolean.True,
                            AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.True,
                            AllowMoving = DevExpress.Utils.DefaultBoolean.True,
                            Header = LocalizationFiles.UI.TimerSetsViewStrings.PeriodsColumnHeader,
                            Name = PeriodColumnName,
                            Fixed = DevExpress.Xpf.Grid.FixedStyle.Near,
                            Width = 140,
                            EditSettings =
                                new DevExpress.Xpf.Editors.Settings.PopupBaseEditSettings
                                    {
                                        IsTextEditable = false,
                                        PopupContentTemplate = (ControlTemplate)FindResource("PeriodEditTemplate"),
                                    },
                            DisplayTemplate = (ControlTemplate)FindResource("PeriodDisplayTemplate")
                        };
                // Only timer descriptors follow, so on a list with no timers the grid shows just
                // the numeric and period columns.
                timersGrid.Columns.Add(periodColumn);                                        
                
                // add timer columns
                foreach (
                    var timerProp in
                        intervRelList.GetItemProperties(null).OfType<TimerRelationPropertyDescriptor>())
                {
                    // Property descriptors of any other type are skipped by OfType and get no
                    // column.
                    var timerColumn = CreateTimerColumn(timerProp);    
                    timersGrid.Columns.Add(timerColumn);
                }
                                                               
                timersGrid.Columns.EndUpdate();

                timersGrid.ItemsSource = intervRelList;
            }
            finally
            {
                timersGrid.EndDataUpdate();
            }
            
        }

        internal void RenameTimerColumn(ALROLIO.Dal.Entities.Timer timer)
        {
            // Matches by the descriptor's Timer stored in Tag, skipping the untagged numeric and
            // period columns; SingleOrDefault throws if two columns carry the same timer.
            DevExpress.Xpf.Grid.GridColumn c =
                timersGrid.Columns.SingleOrDefault(
                    col => col.Tag != null && ((TimerRelationPropertyDescriptor)col.Tag).Timer == timer);
            if (c != null)
            {
                timersGrid.Columns.BeginUpdate();
                try
                {
                    c.Header = timer.Name;
                    // Resizes the column to fit the new header text.
                    tableView.BestFitColumn(c);
                }
                finally
                {
                    timersGrid.Columns.EndUpdate();
                }
            }
        }
        
        private void _intervRelList_TimerRemoved(TimerRelationPropertyDescriptor propDescr)
        {
            timersGrid.Columns.BeginUpdate();

            // The numeric and period columns have a null Tag, which casts to null and never equals
            // a real descriptor.
            var c = timersGrid.Columns.SingleOrDefault(col => (TimerRelationPropertyDescriptor)col.Tag == propDescr);              
            try
            {   
                timersGrid.Columns.Remove(c);
            }
            finally
            {
                timersGrid.Columns.EndUpdate();
            }                        
        }

        private void _intervRelList_TimerAdded(TimerRelationPropertyDescriptor propDescr)
        {            
            timersGrid.Columns.BeginUpdate();
            try
            {
                var timerColumn = CreateTimerColumn(propDescr);    
                timersGrid.Columns.Add(timerColumn);
            }
            finally
            {
                timersGrid.Columns.EndUpdate();
            }                        
        }

        private DevExpress.Xpf.Grid.GridColumn CreateTimerColumn(TimerRelationPropertyDescriptor propDescr)
        {
            DevExpress.Xpf.Grid.GridColumn timerColumn = new DevExpress.Xpf.Grid.GridColumn
                {
                    Name = propDescr.Timer.IsGuestTimer ? GuestTimerColumnName : propDescr.Name,
                    FieldName = propDescr.Name,
                    Header = propDescr.TimerName,
                    Width = 80,
                    Tag = propDescr,
                    AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                    AllowGrouping = DevExpress.Utils.DefaultBoolean.True,
                    AllowMoving = DevExpress.Utils.DefaultBoolean.True,
                    UnboundType = DevExpress.Data.UnboundColumnType.Boolean,
                    HeaderTemplate = (System.Windows.DataTemplate)FindResource("CheckingHeaderTemplate"),                    
                };

            // Timer types without a case here keep the grid's default cell style.
            switch (propDescr.TimerType)
            {
                case TimerRelationPropertyDescriptor.TimerCreationType.GuestTimer:
                    timerColumn.CellStyle = (System.Windows.Style)FindResource("GuestCellEnabledStyle");
                    break;
                case TimerRelationPropertyDescriptor.TimerCreationType.TimerALight:
                    timerColumn.CellStyle = (System.Windows.Style)FindResource("TimerALightCellEnabledStyle");
                    break;
                case TimerRelationPropertyDescriptor.TimerCreationType.TimerBLight:
                    timerColumn.CellStyle = (System.Windows.Style)FindResource("TimerBLightCellEnabledStyle");
                    break;
            }         
            
            return timerColumn;
        }

        /// <summary>
        /// The only editor ShowingEditor lets open is the period popup, which is why the active
        /// editor is cast to PopupBaseEdit; the popup is closed first, then the editor is closed.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {            
            ((DevExpress.Xpf.Editors.PopupBaseEdit)timersGrid.View.ActiveEditor).ClosePopup();
            timersGrid.View.CloseEditor();
        }

        private void timersGrid_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Only period cells get custom text; a row that is not an Interval keeps the grid's
            // default text.
            if (e.Column.Name == PeriodColumnName)
            {
                var intv = e.Row as ALROLIO.Dal.Entities.Interval;
                if (intv != null)
                {
                    e.DisplayText = TimerSetsViewModel.FormatInterval(intv);
                }
            }
        }
        
        /// <summary>
        /// Handles column header menus only; other menu types are left unchanged.
        /// </summary>
        private void tableView_ShowGridMenu(object sender, DevExpress.Xpf.Grid.GridMenuEventArgs e)
        {
            if (e.MenuType != DevExpress.Xpf.Grid.GridMenuType.Column)
            {
                return;
            }

            // make current column focused
            tableView.FocusedColumn = (DevExpress.Xpf.Grid.GridColumn)e.MenuInfo.Column;
            
            // removing the context menu items except the column header basic one
            UpdateSelectedTimerSrc();
            
            // Keeps only the best-fit and filter-editor items visible and hides every other
            // built-in item.
            foreach (var item in e.Items)
            {
                if (item.Name != "BestFit" && item.Name != "BestFitColumns" &&  item.Name != "FilterEditor")
                {
                    item.IsVisible = false;    
                }                
            }

            // add the rename and delete items for timer columns other than the guest timer
            if (IsSimpleTimerColumn(e.MenuInfo.Column))
            {
                // The column goes into Tag so the command can tell which timer column the menu was
                // opened on; SelectedTimer was already updated above.
                var renameItem = new DevExpress.Xpf.Bars.BarButtonItem()
                {                    
                    Command = TimerSetsViewModel.RenameTimerCommand,
                    Tag = e.MenuInfo.Column, 
                    Name = "renameTimerItem",
                    Content = LocalizationFiles.UI.TimerSetsViewStrings.RenameTimerCaption,
                };
                // Link indexes 0, 1 and 2 put rename, delete and a separator at the top of the
                // menu.
                DevExpress.Xpf.Bars.BarItemLinkActionBase.SetItemLinkIndex(renameItem, 0);
                e.Customizations.Add(renameItem);

                var deleteItem = new DevExpress.Xpf.Bars.BarButtonItem()
                {                    
                    Command = TimerSetsViewModel.RemoveTimerCommand,       
                    Tag = e.MenuInfo.Column, 
                    Name = "removeTimerItem",
                    Content = LocalizationFiles.UI.TimerSetsViewStrings.DeleteTimerCaption,
                };
                DevExpress.Xpf.Bars.BarItemLinkActionBase.SetItemLinkIndex(deleteItem, 1);
                e.Customizations.Add(deleteItem);

                var separatorItem = new DevExpress.Xpf.Bars.BarItemLinkSeparator();                
                DevExpress.Xpf.Bars.BarItemLinkActionBase.SetItemLinkIndex(separatorItem, 2);               
                e.Customizations.Add(separatorItem);
            }
        }

        /// <summary>
        /// A null column counts as not simple; any column whose name is not one of the three
        /// reserved names counts as a plain timer column.
        /// </summary>
        private bool IsSimpleTimerColumn(DevExpress.Xpf.Grid.ColumnBase column)
        {
            if (column == null)
                return false;

            return !(   column.Name == PeriodColumnName ||
                        column.Name == GuestTimerColumnName ||
                        column.Name == NumericColumnName);
        }

        private void tableView_ShowFilterPopup(object sender, DevExpress.Xpf.Grid.FilterPopupEventArgs e)
        {
            // Timer columns, guest included, get the relabelled filter; the period and numeric
            // columns keep the default popup.
            if (e.Column.Name == PeriodColumnName || e.Column.Name == NumericColumnName)                
                return;

            // The boolean filter values are relabelled: true gets the selected caption and false
            // gets the unselected caption.
            Common.GridControlHelper.ChangePopupFilterCaptions(e, 
                LocalizationFiles.UI.TimerSetsViewStrings.IntervalFilterAllCaption, 
                new Tuple<string, object>(LocalizationFiles.UI.TimerSetsViewStrings.IntervalFilterSelectedCaption, true), 
                new Tuple<string, object>(LocalizationFiles.UI.TimerSetsViewStrings.IntervalFilterUnselectedCaption, false));
        }
        
        private void tableView_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
            UpdateSelectedTimerSrc();
        }

        /// <summary>
        /// Reads the focused column, not the selected rows, so moving between rows in the same
        /// column leaves the timer unchanged.
        /// </summary>
        private void UpdateSelectedTimerSrc()
        {
            var col = tableView.FocusedColumn;
            if (IsSimpleTimerColumn(col))
            {
                // Safe only because every column that passes IsSimpleTimerColumn is created by
                // CreateTimerColumn, which stores its descriptor in Tag.
                TimerRelationPropertyDescriptor descr = (TimerRelationPropertyDescriptor)col.Tag;
                TimerSetsViewModel.SelectedTimer = descr.Timer;
            }
            else
            {
                TimerSetsViewModel.SelectedTimer = null;
            }
        }

        internal void SelectTimer(ALROLIO.Dal.Entities.Timer timer)
        {
            // Uses the same Tag-based lookup as RenameTimerColumn; an unknown timer leaves focus
            // where it is.
            var c = timersGrid.Columns.Where(col => col.Tag != null && ((TimerRelationPropertyDescriptor)col.Tag).Timer == timer).SingleOrDefault();
            if (c == null)
                return;

            tableView.FocusedColumn = c;
        }

        /// <summary>
        /// The cell must hold a boxed int, because it is unboxed directly; a row whose range is
        /// Nothing returns false.
        /// </summary>
        private bool allowCheckboxesAtRow(int rowHandle)
        {
            var val = timersGrid.GetCellValue(rowHandle, ALROLIO.Dal.Entities.EntityAttributes.Interval_IntervalDaysRangeId); 
            return (int)val != (int)ALROLIO.Dal.Entities.IntervalDaysRange.Nothing;
        }        

        private bool isTimerColumn(DevExpress.Xpf.Grid.GridColumn col)
        {
            return 
                col.Name != PeriodColumnName &&  
                col.Name != NumericColumnName;
        }

        private void tableView_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {      
            // Cancels the editor for every column except period, so timer cells never open an
            // in-place editor.
            e.Cancel = e.Column.Name != PeriodColumnName;
        }

        private void chbTimerHeader_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The header checkbox passes the same row rule as AllowCellChange, so rows with a
            // Nothing day range are treated the same way for column-wide changes.
            Common.GridControlHelper.SetCheckingColumnValue(timersGrid, e, (r, col) => allowCheckboxesAtRow(r));
        }

        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            // Tells the view model once the view has loaded, after the constructor has already
            // wired the grid rules.
            TimerSetsViewModel.OnViewReady();
        }
    }    
}
