/*
 * Code-behind for a view whose grid holds a check column for programming by default, a program
 * column and an in-group column, plus two date editors for the selected visitor group's access
 * period. On load it calls the view model's OnViewReady, sizes the columns and sets which columns
 * the grid lets the user toggle. The same column test also cancels in-place editors. Filter popups
 * on the three boolean columns get localized all, true and false captions. The date editors take
 * their errors from the selected group's IDataErrorInfo. Every handler reaches the view model
 * through Model.
 */
using System;
using System.Windows;
using System.ComponentModel;

using DevExpress.Mvvm.POCO;


using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Input;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks
{
    public partial class GuestCardProgrammingView : FunctionalityView
    {
        public GuestCardProgrammingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Typed access to the view model; any other ViewModel, including null, throws
        /// InvalidOperationException instead of yielding null, so handlers fail loudly when it is
        /// missing or of the wrong type.
        /// </summary>
        protected GuestCardProgrammingViewModel Model
        {
            get
            {
                if (this.ViewModel is GuestCardProgrammingViewModel)
                {
                    return this.ViewModel as GuestCardProgrammingViewModel;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            Model.OnViewReady();
            ((TableView)_locksGrid.View).BestFitColumns();
            // Only the two program columns pass canCheckColumn, so they are the only columns the
            // grid accepts for toggling.
            _locksGrid.AllowColumnChange = canCheckColumn;
            _locksGrid.ChangeClickedColumnOnly = true;
            // In Object mode the "program" column allows just checked or unchecked, never the
            // third state; other columns keep it.
            _locksGrid.AllowThirdState = new Predicate<GridColumn>((GridColumn column) => !(Model.OperationMode == OperationMode.Object && column == this._programm));
        }

        private void groupsView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // Columns are matched by Name. Each branch maps one caption to all rows and two to
            // true and false; any other column keeps its default popup.
            if (e.Column.Name == _programmAlways.Name)
            {
                GridControlHelper.ChangePopupFilterCaptions(e,
                                                            LocksViewStrings.GuestCardsView_ProgramByDefaultColumnFilter_All,
                                                            new Tuple<string, object>(LocksViewStrings.GuestCardsView_ProgramByDefaultColumnFilter_Program, true),
                                                            new Tuple<string, object>(LocksViewStrings.GuestCardsView_ProgramByDefaultColumnFilter_DontProgram, false));
            }
            else if (e.Column.Name == _programm.Name)
            {
                GridControlHelper.ChangePopupFilterCaptions(e,
                                                            LocksViewStrings.GuestCardsView_ProgramColumnFilter_All,
                                                            new Tuple<string, object>(LocksViewStrings.GuestCardsView_ProgramColumnFilter_Program, true),
                                                            new Tuple<string, object>(LocksViewStrings.GuestCardsView_ProgramColumnFilter_DontProgram, false));
            }
            else if (e.Column.Name == _inGroup.Name)
            {
                GridControlHelper.ChangePopupFilterCaptions(e,
                                                            LocksViewStrings.GuestCardsView_InGroupColumnFilter_All,
                                                            new Tuple<string, object>(LocksViewStrings.GuestCardsView_InGroupColumnFilter_Included, true),
                                                            new Tuple<string, object>(LocksViewStrings.GuestCardsView_InGroupColumnFilter_NotIncluded, false));

            }
        }

        private void DateEdit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            
        }

        private void chbCheckingHeader_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The header checkbox's new value is passed with the grid to the shared helper, which
            // applies it across the checking column.
            GridControlHelper.SetCheckingColumnValue(this._locksGrid, e);
        }

        private void _locksGridView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Cancel equals canCheckColumn, so the two program columns never open an in-place
            // editor while every other column may; their values change only through the toggling
            // set up at load.
            e.Cancel = canCheckColumn(e.Column);
        }

        private bool canCheckColumn(GridColumn col)
        {
            // A reference comparison against the two column objects named in the view.
            return col == _programmAlways || col == _programm;
        }

        private void DateEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // Without a DataContext there is no selected group to read errors from, so the
            // editor's own result stands.
            if (this.DataContext == null)
            {
                return;
            }
            // The typed date is never inspected here; the result comes from the selected group's
            // IDataErrorInfo indexer for the start or end attribute. For example, a non-empty
            // message from that indexer marks the editor invalid and shows that text, while null
            // or empty leaves the event unchanged.
            if (sender == _accessPriodStart)
            {
                // バリデーション結果確認
                string errorStatus = ((IDataErrorInfo)Model.DataSource.SelectedGroup)[EntityAttributes.VisitorsGroup_AccessPeriod_Start];
                if (!String.IsNullOrEmpty(errorStatus))
                {
                    // バリデーションエラーを表示
                    e.ErrorContent = errorStatus;
                    e.IsValid = false;
                    e.Handled = true;
                }
            }
            else if (sender == _accessPriodEnd)
            {
                // バリデーション結果確認
                string errorStatus = ((IDataErrorInfo)Model.DataSource.SelectedGroup)[EntityAttributes.VisitorsGroup_AccessPeriod_End];
                if (!String.IsNullOrEmpty(errorStatus))
                {
                    // バリデーションエラーを表示
                    e.ErrorContent = errorStatus;
                    e.IsValid = false;
                    e.Handled = true;
                }
            }
        }
    }
}
