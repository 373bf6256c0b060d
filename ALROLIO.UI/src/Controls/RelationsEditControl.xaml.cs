/*
 * Editor for a set of user-to-group relation flags, shown as check rows in a grid. RelationTypes
 * builds one RelationData row per type, ordered by Order(), and the flag value in EditValue marks
 * which rows are selected. Either property can arrive first, because each change callback runs the
 * selection update again once both are present. Changes to row selection enforce that admin
 * implies owner. OK merges the selected values, runs the optional Validate check, stores the Apply
 * result in EditValue and raises EditingCompleted with true; Cancel raises it with false and
 * leaves EditValue as it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;

namespace ALROLIO.UI.Controls
{
    /// <summary>
    /// Interaction logic for RelationsEditControl.xaml
    /// </summary>
    public partial class RelationsEditControl : UserControl
    {
        /// <summary>
        /// Null until RelationTypes is assigned. It is rebuilt from scratch on each RelationTypes
        /// change, and selections are then taken again from EditValue.
        /// </summary>
        private IList<RelationData> _dataSource;

        public RelationsEditControl()
        {
            this.InitializeComponent();
        }

        public RelationEditValue EditValue
        {
            get { return (RelationEditValue)this.GetValue(EditValueProperty); }
            set { this.SetValue(EditValueProperty, value); }
        }


        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(
                "EditValue", typeof(RelationEditValue), typeof(RelationsEditControl),
                new PropertyMetadata(null, EditValuePropertyChanged)
            );

        private static void EditValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RelationsEditControl)d).OnEditValuePropertyChanged(e);
        }

        private void OnEditValuePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            // Either side may still be missing while bindings are applied; the update runs again
            // from the other property's callback.
            if (_dataSource == null || EditValue == null)
            {
                return;
            }

            foreach (var item in _dataSource)
            {
                // A row is selected when its flag is contained in the current value; for example,
                // IsOwner|IsAdmin checks both of those rows. A row whose value is 0 is always
                // selected, because HasFlag of zero is true.
                item.Selected = ((Enum)(EditValue.Value)).HasFlag(item.Value);
            }
        }


        public IEnumerable<UserToGroupRelationTypes> RelationTypes
        {
            get { return (IEnumerable<UserToGroupRelationTypes>)this.GetValue(RelationTypesProperty); }
            set { this.SetValue(RelationTypesProperty, value); }
        }


        /// <summary>
        /// The default array with a single 0 entry never fires the change callback, so rows appear
        /// only once RelationTypes is actually set.
        /// </summary>
        public static readonly DependencyProperty RelationTypesProperty =
            DependencyProperty.Register(
                "RelationTypes", typeof(IEnumerable<UserToGroupRelationTypes>), typeof(RelationsEditControl),
                new PropertyMetadata(new UserToGroupRelationTypes[] { 0 }, RelationTypesPropertyChanged)
            );

        private static void RelationTypesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RelationsEditControl)d).OnRelationTypesPropertyChanged(e);
        }

        private void OnRelationTypesPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            _dataSource = RelationTypes.OrderBy((UserToGroupRelationTypes t) => t.Order()).Select(
                (UserToGroupRelationTypes t) => new RelationData
                {
                    Name = t.ToLongCaption(),
                    Value = t
                }).ToList();

            foreach (var item in _dataSource)
            {
                // The handlers are attached before UpdateSelection runs, so the admin/owner rules
                // below also fire while the selection is loaded from EditValue.
                item.PropertyChanged += Data_PropertyChanged;
            }

            this.UpdateSelection();
            // ItemsSource is assigned last, so the grid receives rows that are already marked.
            this.relationsGrid.ItemsSource = _dataSource;
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RelationData.Selected))
            {
                var data = (RelationData)sender;

                // Связь "Админ" не может быть без связи "Владелец". Поэтому, если пользователь не отмечен как владелец, то отменяем и его права администратора.
                if (!data.Selected && data.Value == UserToGroupRelationTypes.IsOwner)
                {
                    // Single needs exactly one IsAdmin row among the relation types and throws
                    // when there are none or several. Clearing admin matches neither rule, so the
                    // cascade stops there.
                    _dataSource.Single(d => d.Value == UserToGroupRelationTypes.IsAdmin).Selected = false;
                }

                // Связь "Админ" не может быть без связи "Владелец". Поэтому, если пользователю дают права администратора, то необходимо сделать его владельцем.
                if (data.Selected && data.Value == UserToGroupRelationTypes.IsAdmin)
                {
                    // This likewise needs exactly one IsOwner row. Selecting the owner cannot
                    // trigger the unselect rule, so the two rules do not feed each other.
                    _dataSource.Single(d => d.Value == UserToGroupRelationTypes.IsOwner).Selected = true;
                }
            }
        }

        public event EventHandler<EditingCompletedEventArgs> EditingCompleted;

        private void chbCheckingHeader_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The header check box sets the whole select column through the helper, which asks
            // CanChangeValue for each row handle.
            GridControlHelper.SetCheckingColumnValue(
                this.relationsGrid, e,
                (int rh, GridColumn col) => this.CanChangeValue(this.relationsGrid.GetRow(rh), col)
            );
        }

        private void relationsGridView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == this.colSelect)
            {
                // Closing the editor and committing at once pushes a click into
                // RelationData.Selected immediately, so the admin/owner rules run without waiting
                // for the cell to lose focus.
                this.relationsGridView.CloseEditor();
                this.relationsGridView.CommitEditing();
            }
        }

        private void relationsGridView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Because CanChangeValue returns true, no editor is cancelled at present.
            if (!CanChangeValue(e.Row, e.Column))
            {
                e.Cancel = true;
            }
        }

        private void SetError(string error)
        {
            // A null error hides the block; an empty string leaves it visible but with no text.
            this.tbxError.Visibility = error == null ? Visibility.Collapsed : Visibility.Visible;
            this.tbxError.Text = error;
        }

        private bool CanChangeValue(object row, GridColumn col)
        {
            // На явных отказах сейчас умысла нет
            return true;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The values of the selected rows are passed to Merge; with nothing selected, the
            // input sequence is empty.
            var selValue = _dataSource
                .Where(i => i.Selected)
                .Select(i => i.Value)
                .Merge();

            // Validate is optional, and both a missing delegate and a null result count as valid.
            // A non-null message is shown, and the editor stays open without raising
            // EditingCompleted.
            var e1 = this.EditValue.Validate?.Invoke(selValue);
            if (e1 != null)
            {
                this.SetError(e1);
                return;
            }

            // Assigning the Apply result fires the EditValue callback, which reselects the rows
            // from the new value before EditingCompleted is raised.
            this.EditValue = EditValue.Apply(selValue);
            this.EditingCompleted?.Invoke(this, new EditingCompletedEventArgs(true));
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.EditingCompleted?.Invoke(this, new EditingCompletedEventArgs(false));
        }

        /// <summary>
        /// Row model whose Selected setter goes through SetProperty, which raises the notification
        /// that Data_PropertyChanged listens for; Name holds the long caption.
        /// </summary>
        private class RelationData: NotificationObject
        {
            private bool _selected;

            public bool Selected
            {
                get => this._selected;
                set => this.SetProperty(ref this._selected, value, nameof(Selected));
            }

            public string Name { get; set; }
            public UserToGroupRelationTypes Value { get; set; }
        }
    }

    /// <summary>
    /// IsOk is true only after OK passes validation, and false when Cancel is used.
    /// </summary>
    public class EditingCompletedEventArgs: EventArgs
    {
        public EditingCompletedEventArgs(bool isOk)
        {
            this.IsOk = isOk;
        }

        public bool IsOk { get; }
    }
}
