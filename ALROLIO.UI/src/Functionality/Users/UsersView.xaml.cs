/*
 * Code-behind for a DevExpress users grid view that hands validation, popups, keyboard handling
 * and context menus over to the view models and entities. Cell and editor validation handlers pass
 * the edited value to `User.Validate` or `UserDetail.Validate` and report any non-empty result as
 * the editor's error. A placeholder "virtual" row, flagged by `IsVirtual`, can be edited in only
 * three columns and gets no cell menu. Cell menus are built per column from bar items found by
 * name, and some entries depend on the view model's `VersionStrategy`. `BeginFillData` and
 * `EndFillData` bracket bulk loads and must be called as a pair.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Settings;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Users
{
    public partial class UsersView
    {
        public UsersView()
        {
            InitializeComponent();
            // Sets the earliest date the birth date editor accepts.
            birthDateEdit.MinValue = new DateTime(1900, 1, 1);
            // Must follow `InitializeComponent`, because `usersGrid` is created there.
            GridRowSelector = new Common.GridRowSelector(usersGrid);

            // `Active` is static, so each new view replaces the localizer for every DevExpress
            // editor, not only for this view.
            EditorLocalizer.Active = new CustomLocalizer();
        }

        internal Common.GridRowSelector GridRowSelector;

        /// <summary>
        /// Throws if `DataContext` is another type; if `DataContext` is null, the cast succeeds but
        /// any member access on the result throws.
        /// </summary>
        private UsersViewModel UsersViewModel
        {
            get { return (UsersViewModel)DataContext; }
        }

        private void GridColumn_Validate(object sender, GridCellValidationEventArgs e)
        {
            // Assumes every grid row is a `UserViewModel`. The column's `FieldName` is passed as
            // the property name to validate.
            User user = (e.Row as UserViewModel).User;
            if (user != null)
            {
                string error = user.Validate(e.Column.FieldName, e.Value);
                // A null or empty string from `Validate` means the value is valid.
                if (!string.IsNullOrEmpty(error))
                    e.SetError(error);
            }
        }

        /// <summary>
        /// Handles detail editors bound outside the grid, whose `DataContext` is the user row.
        /// </summary>
        private void TextEdit_Validate(object sender, ValidationEventArgs e)
        {
            TextEdit editor = (TextEdit)sender;
            UserViewModel userViewModel = editor.DataContext as UserViewModel;
            if (userViewModel == null)
                return;

            UserDetail userDetail = userViewModel.User.UserDetail;
            if (userDetail != null)
            {
                // The `Text` binding's path is used as the property name, so the editor must have
                // a `Text` binding whose path `UserDetail.Validate` recognises.
                string editorBoundPropertyPath = BindingOperations
                    .GetBinding(editor, TextEdit.TextProperty)
                    .Path.Path;
                string error = userDetail.Validate(editorBoundPropertyPath, e.Value);
                if (!string.IsNullOrEmpty(error))
                    e.SetError(error);
            }
        }

        /// <summary>
        /// Handler for an editor inside a grid cell template, whose `DataContext` is the cell data
        /// rather than the row.
        /// </summary>
        private void PART_Editor_Validate(object sender, ValidationEventArgs e)
        {
            EditGridCellData cellData = (EditGridCellData)((FrameworkElement)sender).DataContext;
            if (cellData == null)
                return;

            UserViewModel userViewModel = cellData.RowData.Row as UserViewModel;
            if (userViewModel == null)
                return;

            User user = userViewModel.User;
            if (user != null)
            {
                // Always validates as the user code field, whatever column the editor sits in.
                string error = user.Validate(EntityAttributes.User_Code, e.Value);
                if (!string.IsNullOrEmpty(error))
                    e.SetError(error);
            }
        }

        private void userImage_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            BitmapImage value = e.NewValue as BitmapImage;
            // A null or non-bitmap value, such as a cleared image, is let through without
            // validation.
            if (value == null)
                return;

            if (!UsersViewModel.ValidateImage(value))
            {
                // Cancelling keeps the editor's previous image when `ValidateImage` rejects the
                // new one.
                e.IsCancel = true;
                e.Handled = true;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The image's `Tag` must hold its `Popup`; each press toggles it open or closed.
            var popup = (Popup)((Image)sender).Tag;
            popup.IsOpen = !popup.IsOpen;
        }
        
        /// <summary>
        /// Closes the popup as soon as the pointer leaves the image.
        /// </summary>
        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Popup)(((Image)sender).Tag)).IsOpen = false;
        }

        /// <summary>
        /// Commits on every change so the new value reaches the row at once instead of when the
        /// cell loses focus.
        /// </summary>
        private void groupsView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            ((TableView)sender).CommitEditing();
        }

        private void PopupBaseEdit_PopupOpening(object sender, RoutedEventArgs e)
        {
        }

        internal void BeginFillData()
        {
            // Suspends grid refreshes until `EndFillData` calls `EndDataUpdate`.
            usersGrid.BeginDataUpdate();
        }

        internal void EndFillData()
        {
            usersGrid.EndDataUpdate();
        }

        private void userImage_Validate(object sender, ValidationEventArgs e)
        {
        }

        private void switchFsMode(Object sender, MouseButtonEventArgs e, int FS)
        {

            // Only a single left click toggles; a double click or any other button is ignored.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1)
            {
                var popup = (Popup)((Image)sender).Tag;
                popup.IsOpen = !popup.IsOpen;
            }
        }


        /// <summary>
        /// Despite the panel name, `sender` must be an `Image` whose `Tag` is a `Popup`.
        /// </summary>
        private void dockPanelFS1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            switchFsMode(sender, e, 0);
        }


        private void dockPanelFS2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            switchFsMode(sender, e, 1);
        }

        /// <summary>
        /// Same closing behaviour as `Image_MouseLeave`.
        /// </summary>
        private void dockPanelFS_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Popup)(((Image)sender).Tag)).IsOpen = false;
        }

        private void tableView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter on a combo box column works as a toggle: the first press opens the editor and
            // its dropdown, the second closes both and commits the value.
            if (e.Key == Key.Return)
            {
                
                var tableView = ((TableView) sender);

                if (usersGrid.CurrentColumn != null && usersGrid.CurrentColumn.EditSettings is ComboBoxEditSettings)
                {

                    if (tableView.ActiveEditor == null)
                    {
                        tableView.ShowEditor();
                        var comboBoxEdit = ((ComboBoxEdit)tableView.ActiveEditor);
                        // Lays out the newly shown editor before its popup is opened.
                        comboBoxEdit.UpdateLayout();
                        comboBoxEdit.ShowPopup();
                    }
                    else
                    {
                        ((ComboBoxEdit) tableView.ActiveEditor).ClosePopup();
                        // Closing the popup, then the editor, then committing pushes the chosen
                        // item into the row.
                        tableView.CloseEditor();
                        tableView.CommitEditing();
                    }

                    // Marking the key handled stops the grid's own Enter handling for combo box
                    // columns.
                    e.Handled = true;
                }
            }
        }

        private void tableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // On the virtual row, only the timer, rights and user code columns can open an editor.
            if (e.Column != colTimer && e.Column != colRight && e.Column != colUserCode)
            {
                UserViewModel userViewModel = (UserViewModel)e.Row;
                e.Handled = userViewModel.IsVirtual;
                e.Cancel = userViewModel.IsVirtual;
            }
        }

        private void tableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only row-cell menus over a real column are customised; all other menus stay at their
            // defaults.
            if (e.MenuInfo.Column == null || e.MenuType != GridMenuType.RowCell)
            {
                return;
            }

            // Only show the column menus for rows that exist in the database,
            // not for the "virtual" row used to add a new user.
            if (((UserViewModel)((GridCellMenuInfo)e.MenuInfo).Row.Row).IsVirtual)
            {
                return;
            }

            // Each listed column adds its own items. Any other column adds nothing, so its default
            // menu stays unchanged.
            if (e.MenuInfo.Column == colTransponderSN)
            {
                CreateTransponderSnColumnMenu(e.Customizations);
            }
            else if (e.MenuInfo.Column == colEKeySN)
            {
                CreateEKeySnColumnMenu(e.Customizations);
            }
            else if (e.MenuInfo.Column == colRemoteKeySN)
            {
                CreateRemoteKeySnColumnMenu(e.Customizations);
            }
            else if (e.MenuInfo.Column == colSmartDeviceKeySN)
            {
                CreateSmartDeviceSnColumnMenu(e.Customizations);
            }
            else if (e.MenuInfo.Column == colUserCode)
            {
                CreateUserCodeColumnMenu(e.Customizations);
            }
            else if (e.MenuInfo.Column == colFS1)
            {
                CreateFs1ColumnMenu(e.Customizations);
            }
            else if (e.MenuInfo.Column == colFS2)
            {
                CreateFs2ColumnMenu(e.Customizations);
            }
        }

        private void CreateSmartDeviceSnColumnMenu(BarManagerActionCollection customizations)
        {
            // Menu entries appear in call order, and separators divide them into groups.
            AddItem(customizations, biImportFromCsv);
            AddSeparator(customizations);
            AddItem(customizations, biDeleteSmartDevice);
            AddItem(customizations, biCutSmartDevice);
            AddItem(customizations, biPasteSmartDevice);
            AddSeparator(customizations);
            AddItem(customizations, biExportTheRelationsOfKeyToLocks);
            AddItem(customizations, biExportTheRelationsOfKeyToLocksForAllUsers);
        }

        private void CreateRemoteKeySnColumnMenu(BarManagerActionCollection customizations)
        {
            AddItem(customizations, biScanRemoteKey);
            AddItem(customizations, biEditRemoteKey);
            AddSeparator(customizations);
            AddItem(customizations, biAllocateLock);

            // The entry that removes all allocations is added only when the current version is
            // `Premium3`.
            if (UsersViewModel.VersionStrategy.CurrentVersion == AppVersion.Premium3)
            {
                AddItem(customizations, biRemoveAllAllocations);
            }

            AddSeparator(customizations);
            AddItem(customizations, biDeleteRemoteKey);
            AddItem(customizations, biCutRemoteKey);
            AddItem(customizations, biPasteRemoteKey);
            AddSeparator(customizations);
            AddItem(customizations, biQrSearchRemoteKey);
        }

        private void CreateTransponderSnColumnMenu(BarManagerActionCollection customizations)
        {
            AddItem(customizations, biScanTransponder);
            AddItem(customizations, biEditTransponder);
            AddItem(customizations, biLearnTransp);
            AddSeparator(customizations);
            AddItem(customizations, biDeleteTransponder);
            AddItem(customizations, biCutTransponder);
            AddItem(customizations, biPasteTransponder);
            AddSeparator(customizations);
            AddItem(customizations, biSearchTransp);    
            AddItem(customizations, biQrSearchTransponder);
        }

        private void CreateEKeySnColumnMenu(BarManagerActionCollection customizations)
        {
            AddItem(customizations, biScanEKey);
            AddItem(customizations, biEditEKey);
            AddSeparator(customizations);
            AddItem(customizations, biDeleteEKey);
            AddItem(customizations, biCutEKey);
            AddItem(customizations, biPasteEKey);
            AddSeparator(customizations);
            AddItem(customizations, biQrSearchEKey);
        }

        private void CreateUserCodeColumnMenu(BarManagerActionCollection customizations)
        {
            AddItem(customizations, biDeleteCode);

            // Code generation, with its separator, appears only when the version strategy allows
            // it.
            if (UsersViewModel.VersionStrategy.IsOpeningCodeGenerationAvailable)
            {
                AddSeparator(customizations);
                AddItem(customizations, biGenerateCode);
            }
        }

        /// <summary>
        /// The FS1 and FS2 menus have the same layout, each using its own set of items.
        /// </summary>
        private void CreateFs1ColumnMenu(BarManagerActionCollection customizations)
        {
            AddItem(customizations, itemLearn1);
            AddItem(customizations, itemDelete1);
            AddItem(customizations, itemCompare1);
            AddSeparator(customizations);
            AddItem(customizations, itemPremium1);
            AddItem(customizations, itemStandard1);
        }

        private void CreateFs2ColumnMenu(BarManagerActionCollection customizations)
        {
            AddItem(customizations, itemLearn2);
            AddItem(customizations, itemDelete2);
            AddItem(customizations, itemCompare2);
            AddSeparator(customizations);
            AddItem(customizations, itemPremium2);
            AddItem(customizations, itemStandard2);
        }

        private void AddSeparator(BarManagerActionCollection customizations)
        {
            // Adds a divider line between groups of menu entries.
            customizations.Add(new BarItemLinkSeparator());
        }

        private void AddItem(BarManagerActionCollection customizations, BarButtonItem item)
        {
            // The link refers to the item only by `Name`, so every item used here needs a `Name`
            // that the bar manager can resolve.
            customizations.Add(new BarButtonItemLink { BarItemName = item.Name });
        }

        private void AddItem(BarManagerActionCollection customizations, BarSubItem item)
        {
            // Overload for submenu items, added as a submenu link.
            customizations.Add(new BarSubItemLink { BarItemName = item.Name });
        }

        /// <summary>
        /// Derives from `EditorLocalizer` without overriding anything; the constructor installs an
        /// instance as the active editor localizer.
        /// </summary>
        private class CustomLocalizer : EditorLocalizer
        {
        }
    }
}
