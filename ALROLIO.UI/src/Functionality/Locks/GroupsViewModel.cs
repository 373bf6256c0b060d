/*
 * Backs a grid that edits which groups are assigned to which locks, with each cell a true/false
 * assignment read and written through the locks data service. The grid has two layouts: normally
 * groups are rows and the current page of locks are columns, while the inverted view swaps them so
 * locks are rows and groups are columns. FunctionalityStarted must run first, because it builds
 * the paged lock source that every rebuild reads. Afterwards, changing the page, toggling the
 * view, importing or the view becoming ready all rebuild the grid. Group create, delete, save, CSV
 * import/export and print commands act on whichever layout is current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Unity;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;
using Group = ALROLIO.Dal.Entities.Group;

namespace ALROLIO.UI.Functionality.Locks
{
    public class GroupsViewModel : FunctionalityViewModel
    {
        #region Dependencies

        [Dependency]
        public ALROLIO.Common.Modules.BlServices.ILocksDataService DataService { get; set; }
        [Dependency]
        public ALROLIO.Common.Modules.BlServices.ISettingsService SettingsDataService { get; set; }
        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }
        [Dependency]
        public ALROLIO.Common.Modules.BlServices.IClientsManager ClientsManager { get; set; }
        [Dependency]
        public ALROLIO.Versioning.IVersionStrategy VersionStrategy { get; set; }

        #endregion Dependencies
        private RelationsDataSourceData _dataSourceData;

        private ObservableCollection<Lock> _locks;

        private PagedLocksSource _pagedSource;
        public PagedLocksSource PagedSource
        {
            get
            {
                return _pagedSource;
            }
            set
            {
                SetProperty(ref _pagedSource, value);
            }
        }

        /// <summary>
        /// Filter menu shared by both layouts: besides the all-values item, it maps the two
        /// captions to true and false, matching the boolean cell values.
        /// </summary>
        private readonly ColumnFilterMenuDescription _assignedColumnFilterMenuTemplate = new ColumnFilterMenuDescription()
        {
            AllValuesCaption = Localization.LocalizationFiles.UI.GroupsViewStrings.FilterMenu_AllValuesItem,
            Captions = new Tuple<string, object>[] 
                {
                    new Tuple<string, object>(Localization.LocalizationFiles.UI.GroupsViewStrings.FilterMenu_AssignedItem, true), 
                    new Tuple<string, object>(Localization.LocalizationFiles.UI.GroupsViewStrings.FilterMenu_NotAssignedItem, false)
                }
        };

        /// <summary>
        /// Create, delete and save commands are built here so they exist before the view binds.
        /// Import, export and print commands are created lazily by their getters.
        /// </summary>
        public GroupsViewModel()
        {
            InitializeCommands();
        }

        private bool _invertedView;
        public bool InvertedView
        {
            get { return _invertedView; }
            // Every assignment, even of the current value, rebuilds the grid and clears the
            // selected group.
            set
            {
                _invertedView = value;
                OnInvertedViewChanged();
            }
        }

        private void OnInvertedViewChanged()
        {
            RefreshData();
        }

        public bool IsGroupToLockAssigned(Group group, Lock lk)
        {
            return DataService.IsGroupToLockAssigned(group, lk);
        }

        public void AssignGroupToLock(Group group, Lock lk, bool assign)
        {
            DataService.AssignGroupToLock(group, lk, assign);
        }

        public override void FunctionalityStarted()
        {
            base.FunctionalityStarted();
            DataService.RefreshData();
            _locks = DataService.Locks;
            // Each lock is wrapped in a LockViewModel and split into pages of the configured size;
            // the grid only ever shows CurrentLocks, the current page.
            PagedSource = new PagedLocksSource(_locks.Select(lk => new LockViewModel(lk)), SettingsDataService.PageSize);
            // Switching pages must rebuild the grid, because the lock rows or columns come only
            // from the current page.
            PagedSource.PropertyChanged += PropertyChangedEventHandler;
        }

        private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Matched by name as a string, so only a change reported under exactly "PageIndex"
            // triggers a rebuild.
            if (e.PropertyName == "PageIndex")
            {
                RefreshData();
            }
        }

        public override System.Windows.Controls.Control RegisterButtonsControl()
        {
            return new GroupsViewButtonsControl();
        }

        public Group SelectedGroup { get; set; }
        
        /// <summary>
        /// Asks the view each time, so the value follows the grid's current column focus rather
        /// than being stored here.
        /// </summary>
        public ColumnDescription SelectedColumn { get { return View<GroupsView>().GetSelectedColumn(); } }

        public object SelectedEntity
        {
            // In the inverted view rows are locks, so there is no selected group: the getter
            // yields null and the setter ignores the value.
            get { return InvertedView ? null : (object)SelectedGroup; }
            set
            {
                if (!InvertedView)
                {
                    SelectedGroup = value as Group;
                }
            }
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
            RefreshData();
        }

        /// <summary>
        /// Clears the selection, since rows are about to be replaced. Nothing is rebuilt or bound
        /// while the paged source has no current page.
        /// </summary>
        private void RefreshData()
        {
            SelectedGroup = null;
            if (PagedSource.CurrentLocks != null)
            {
                if (InvertedView)
                {
                    RefreshDataInvertedMode();
                }
                else
                {
                    RefreshDataNormalMode();
                }
                BindView();
            }
        }

        /// <summary>
        /// Kept after the build so CreateGroup can later add a column for a new group to the
        /// existing inverted grid.
        /// </summary>
        private RelationsDataSourceBuilder<LockViewModel, Group, bool> _invertedDataSourceBuilder;
        private void RefreshDataInvertedMode()
        {
            // Rows are the current page of locks and columns are all groups. Each cell reads and
            // writes the assignment of that group to the wrapped lock.
            _invertedDataSourceBuilder = new RelationsDataSourceBuilder<LockViewModel, Group, bool>()
                .Rows(PagedSource.CurrentLocks,
                    ALROLIO.Dal.Entities.EntityAttributes.Lock_LockName,
                    Localization.LocalizationFiles.UI.GroupsViewStrings.LockNameColumnHeader)
                .Columns(DataService.Groups, 
                    col => col.Name,
                    Localization.LocalizationFiles.UI.GroupsViewStrings.GroupNameColumnHeader)
                .ColumnFilter(_assignedColumnFilterMenuTemplate)
                .Get((lk, g) => IsGroupToLockAssigned(g, lk.Lock))
                .Set((lk, g, v) => AssignGroupToLock(g, lk.Lock, v));
            _dataSourceData = _invertedDataSourceBuilder.Build();
        }

        private void RefreshDataNormalMode()
        {
            // Rows are all groups and columns are the current page of locks. The builder is not
            // kept, since new groups are added as rows directly.
            _dataSourceData = new RelationsDataSourceBuilder<Group, LockViewModel, bool>()
                .Rows(
                    DataService.Groups,
                    ALROLIO.Dal.Entities.EntityAttributes.Group_Name,
                    Localization.LocalizationFiles.UI.GroupsViewStrings.GroupNameColumnHeader)
                .Columns(
                    PagedSource.CurrentLocks,
                    col => col.Name,
                    Localization.LocalizationFiles.UI.GroupsViewStrings.LockNameColumnHeader)
                .ColumnFilter(_assignedColumnFilterMenuTemplate)
                .Get((_, lk) => IsGroupToLockAssigned(_, lk.Lock))
                .Set((_, lk, v) => AssignGroupToLock(_, lk.Lock, v))
                .Build();
        }

        private void BindView()
        {
            View<GroupsView>().Bind(_dataSourceData.DataSource, _dataSourceData.ColumnDescriptions);
        }

        /// <summary>
        /// The cast only holds in the normal layout, where rows are groups. Callers reach it only
        /// when InvertedView is false.
        /// </summary>
        private TypedBindingList<Group> GroupsDataSource
        {
            get
            {
                return (TypedBindingList<Group>)_dataSourceData.DataSource;
            }
        }
        
        public ColumnDescription GetColumnDescriptionByProperty(PropertyDescriptor property)
        {
            // The field name comparison is case-sensitive, and the result is null when no column
            // matches.
            return _dataSourceData.ColumnDescriptions.FirstOrDefault(cd => String.Compare(cd.FieldName, property.Name, false) == 0);
        }

        private void CreateGroup()
        {
            // The group is created in the data service first; only the grid update depends on the
            // layout.
            Group group = DataService.AddGroup();
            if (!InvertedView)
            {
                // Normal view: the new group becomes a new row, which is then selected.
                GroupsDataSource.Add(group);
                View<GroupsView>().GridRowSelector.SelectRow(group);
            }
            else
            {
                // Inverted view: the group becomes a new column. Its column description and its
                // property descriptor are both added so the view and the data source keep the same
                // set of columns.
                RelationPropertyData relationProperty = _invertedDataSourceBuilder.CreateRelationProperty(group);
                _dataSourceData.ColumnDescriptions.Add(relationProperty.ColumnDescription);
                _dataSourceData.DataSource.AddProperty(relationProperty.PropertyDescriptor);
            }
        }
        private void DeleteGroup()
        {
            if (!InvertedView)
            {
                if (UINotificationsService.RequireConfirmation(String.Format(Localization.LocalizationFiles.UI.GroupsViewStrings.GroupDeleteConfirmationMessage, SelectedGroup.Name)))
                {
                    // The row index is taken before removal, so reselecting it selects the row
                    // that moves into the deleted row's place.
                    int currentRowIndex = View<GroupsView>().GridRowSelector.CurrentRowIndex;
                    DataService.DeleteGroup(SelectedGroup);
                    GroupsDataSource.Remove(SelectedGroup);
                    View<GroupsView>().GridRowSelector.SelectRow(currentRowIndex);
                }
            }
            else
            {
                // Inverted view: the group comes from the property descriptor behind the focused
                // column. It is confirmed by name, then deleted, and its column is dropped.
                var columnForRemoving = _dataSourceData.DataSource.FindProperty(SelectedColumn.FieldName);
                Group groupForRemoving = ((RelationPropertyDescriptor<LockViewModel, ALROLIO.Dal.Entities.Group, bool>)columnForRemoving).Column;
                if (UINotificationsService.RequireConfirmation(String.Format(Localization.LocalizationFiles.UI.GroupsViewStrings.GroupDeleteConfirmationMessage, groupForRemoving.Name)))
                {
                    DataService.DeleteGroup(groupForRemoving);
                    _dataSourceData.DataSource.RemoveProperty(columnForRemoving);
                }
            }
        }

        private bool IsGroupColumnSelected()
        {
            // True only in the inverted view when the focused column is a group relation column,
            // not the lock name column.
            return InvertedView && SelectedColumn != null && _dataSourceData.DataSource.FindProperty(SelectedColumn.FieldName) is RelationPropertyDescriptor<LockViewModel, Group, bool>;
        }

        #region Commands

        private void InitializeCommands()
        {
            _createGroupCommand = new DelegateCommand<object>(OnCreateGroup, CanCreateGroup);
            _deleteGroupCommand = new DelegateCommand<object>(OnDeleteGroup, CanDeleteGroup);
            _saveGroupCommand = new DelegateCommand<object>(OnSaveGroup, CanSaveGroup);
        }

        private void RaiseCommandCanExecuteChanged()
        {
            // Re-evaluates the enabled state of delete and save for bound controls; create is not
            // included.
            _deleteGroupCommand.RaiseCanExecuteChanged();
            _saveGroupCommand.RaiseCanExecuteChanged();
        }

        private DelegateCommand<object> _createGroupCommand;

        public System.Windows.Input.ICommand CreateGroupCommand { get { return _createGroupCommand; } }

        private void OnCreateGroup(object arg)
        {
            CreateGroup();
        }
        private bool CanCreateGroup(object arg)
        {
            // Creation stays enabled only below the limit. For example, with a limit of 10 groups,
            // 9 allows one more and 10 disables the command.
            return DataService.Groups.Count() < ClientsManager.MaxGroupsCount;
        }

        private DelegateCommand<object> _deleteGroupCommand;
        public System.Windows.Input.ICommand DeleteGroupCommand { get { return _deleteGroupCommand; } }
        private void OnDeleteGroup(object arg)
        {
            DeleteGroup();
        }
        private bool CanDeleteGroup(object arg)
        {
            // Normal view needs a selected group row; inverted view needs a focused group column.
            return (!InvertedView && SelectedGroup != null) || 
                (InvertedView && SelectedColumn != null && IsGroupColumnSelected());
        }

        private DelegateCommand<object> _saveGroupCommand;
        public override System.Windows.Input.ICommand SaveCommand { get { return _saveGroupCommand; } }
        private void OnSaveGroup(object arg)
        {
            // Groups above the limit, for example after an import, block saving. With a limit of
            // 10, 11 groups shows the error and nothing is saved, while exactly 10 saves.
            if (DataService.Groups.Count() > ClientsManager.MaxGroupsCount)
            {
                UINotificationsService.ShowError(String.Format(Localization.LocalizationFiles.UI.GroupsViewStrings.MaxGroupsCountErrorMessage, ClientsManager.MaxGroupsCount));
                return;
            }

            DataService.SaveChanges();
        }
        private bool CanSaveGroup(object arg)
        {
            // Save stays disabled until the data service reports unsaved group changes.
            return DataService.GroupsHaveChanges;
        }

        private DelegateCommand _importGroupsCommand;
        public System.Windows.Input.ICommand ImportGroupsCommand
        {
            get
            {
                // Built on first access and reused afterwards. This command has no can-execute
                // check.
                if (_importGroupsCommand == null)
                {
                    _importGroupsCommand = new DelegateCommand(ImportGroupsExecute);
                }
                return _importGroupsCommand;
            }
        }

        private DelegateCommand _exportGroupsCommand;
        public System.Windows.Input.ICommand ExportGroupsCommand
        {
            get
            {
                if (_exportGroupsCommand == null)
                {
                    _exportGroupsCommand = new DelegateCommand(ExportGroupsExecute, ExportGroupsCanExecute);
                }
                return _exportGroupsCommand;
            }
        }

        private DelegateCommand _csvPrintGroupsCommand;
        public System.Windows.Input.ICommand CsvPrintGroupsCommand
        {
            get
            {
                if (_csvPrintGroupsCommand == null)
                {
                    _csvPrintGroupsCommand = new DelegateCommand(CsvPrintGroupsExecute);
                }
                return _csvPrintGroupsCommand;
            }
        }

        private void ImportGroupsExecute()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog
                          {
                              DefaultExt = ".csv",
                              Filter = Localization.LocalizationFiles.Common.UiCommon.CsvImportFilter
                          };
            bool? result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true (the user picked a
            // file) proceeds.
            if (result == true)
            {
                try
                {
                    IList<Group> impGroups;
                    IList<ALROLIO.Common.Modules.Common.CsvImportError> errorsLog;
                    // The wait cursor covers both the import and the grid rebuild. Any failure in
                    // import, rebuild or report dialog is shown through the exception helper
                    // instead of propagating.
                    using (ALROLIO.Common.CursorOverrider.Wait())
                    {
                        impGroups = DataService.ImportGroupsFromCsv(dlg.FileName, out errorsLog);
                        //Reselect columns and pages
                        RefreshData();
                    }
                    // The report dialog receives the number of imported groups and the list of
                    // per-line import errors.
                    ActivateDialogViewModel<ImportReportDialogViewModel<GroupsViewModel>>(
                        vm =>
                        {
                            vm.ImportedEntriesCount = impGroups.Count;
                            vm.Errors = errorsLog;
                        });
                }
                catch (Exception ex)
                {
                    ALROLIO.Common.ExceptionHandling.ExceptionHelper.HandleUiNotify(ex);
                }
            }
        }

        private void ExportGroupsExecute()
        {
            var dlg = new Microsoft.Win32.SaveFileDialog
                          {
                              FileName = Localization.LocalizationFiles.UI.GroupsViewStrings.DefaultGroupCsvExportName,
                              DefaultExt = ".csv",
                              Filter = Localization.LocalizationFiles.Common.UiCommon.CsvExportFilter
                          };
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                try
                {
                    using (ALROLIO.Common.CursorOverrider.Wait())
                    {
                        // Exports the rows currently bound, which are groups only in the normal
                        // layout.
                        DataService.ExportGroupsToCsv(dlg.FileName, GroupsDataSource);
                    }
                }
                catch (Exception ex)
                {
                    ALROLIO.Common.ExceptionHandling.ExceptionHelper.HandleUiNotify(ex);
                }
            }
        }

        private bool ExportGroupsCanExecute()
        {
            // allow export only in default mode
            if(InvertedView)
                 return false;

            // Export needs at least one group row. The inverted check above must come first so the
            // group list cast is never made in that view.
            return GroupsDataSource.Count > 0;
        }

        private void CsvPrintGroupsExecute()
        {
            CsvPrintHelper.ExecuteFileDialog(
                Localization.LocalizationFiles.UI.GroupsViewStrings.CsvPrintDataFileName,
                Localization.LocalizationFiles.UI.GroupsViewStrings.CsvPrintSuccessMessage,
                UINotificationsService,
                file =>
                {
                    // The printer gets the full group and lock lists from the data service, not
                    // just the current page, together with the layout flag.
                    var printer = new CsvGroupsPrinter()
                    {
                        Groups = DataService.Groups.ToList(),
                        Locks = DataService.Locks.ToList(),
                        IsInvertedView = InvertedView
                    };
                    printer.PrintToFile(file);
                });
        }

        public override bool IsViewActionsButtonVisible
        {
            get
            {
                // The menu button is shown when either import/export or CSV print is enabled.
                return VersionStrategy.IsImportExportAvailable || VersionStrategy.IsCsvPrintAvailable;
            }
        }

        public override System.Collections.Generic.IList<ViewActionItem> ViewActionsButtonItems
        {
            get
            {
                var result = new List<ViewActionItem>();
                if (VersionStrategy.IsImportExportAvailable)
                {
                    // With both features enabled, the menu is Import, Export, a separator and the
                    // CSV print item. With only CSV print, it is a separator followed by the print
                    // item.
                    result.AddRange(new[]
                    {
                        new ViewActionItem
                        {
                            Caption = Localization.LocalizationFiles.UI.GroupsViewStrings.ImportButtonCaption,
                            Command = ImportGroupsCommand
                        },
                        new ViewActionItem
                        {
                            Caption = Localization.LocalizationFiles.UI.GroupsViewStrings.ExportButtonCaption,
                            Command = ExportGroupsCommand
                        }
                    });
                }
                if (VersionStrategy.IsCsvPrintAvailable)
                {
                    result.Add(new ViewActionItem { IsSeparator = true });
                    result.Add(new ViewActionItem
                    {
                        Caption = Localization.LocalizationFiles.UI.GroupsViewStrings.CsvPrintMenuItemCaption,
                        Command = CsvPrintGroupsCommand
                    });
                }
                return result.ToArray();
            }
        }
        
        #endregion
    }

}
