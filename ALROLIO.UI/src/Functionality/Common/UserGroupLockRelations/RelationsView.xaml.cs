/*
 * Code-behind for the relations grid: it rebuilds the grid's columns whenever the view model
 * raises RebuldViewRequest, sets up relation columns with a popup editor and a checked-list
 * filter, and filters rows itself. The view model is taken from DataContext, where the handler is
 * moved from the old model to the new one, and the model is told when the view has loaded. A row
 * passes the filter only if every column filter accepts it. A relation column accepts a row when
 * its value holds any of the checked relation types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.LayoutControl;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Controls;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
    /// <summary>
    /// Interaction logic for RelationsView.xaml
    /// </summary>
    public partial class RelationsView
    {
        readonly RelationsSelector _relationsSelector;
        RelationsViewModel _viewModel;
        /// <summary>
        /// Columns whose values are RelationEditValue are the ones treated as relation columns
        /// during editing and filtering.
        /// </summary>
        static readonly Type RelationDataType = typeof(RelationEditValue);
        /// <summary>
        /// Descriptors of the grid's current columns, refreshed on every rebuild and used to
        /// evaluate filters.
        /// </summary>
        PropertyDescriptorCollection _propertyDescriptors;

        public RelationsView()
        {
            InitializeComponent();

            _relationsSelector = new RelationsSelector(relationsGrid);

            // EditorLocalizer.Active is static, so this sets the localizer for all DevExpress
            // editors, not only the ones in this view.
            DevExpress.Xpf.Editors.EditorLocalizer.Active = new CustomLocalizer();
        }
        
        private class CustomLocalizer : DevExpress.Xpf.Editors.EditorLocalizer
        {


        }

        private void FunctionalityView_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.OnViewReady();
        }

        private void FunctionalityView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldWm = e.OldValue as RelationsViewModel;
            if (oldWm != null)
                oldWm.RebuldViewRequest -= Vm_RebuldViewRequest;
            var newVm = e.NewValue as RelationsViewModel;
            // _viewModel is replaced only when the new context is a RelationsViewModel; otherwise
            // the previous one is kept.
            if (newVm != null)
            {
                newVm.RebuldViewRequest += Vm_RebuldViewRequest;
                _viewModel = newVm;
            }
        }

        private void Vm_RebuldViewRequest(ITypedBindingList dataSource, IList<ColumnDescription> columns)
        {
            // Batching the changes keeps the grid from refreshing between the column rebuild and
            // the new source; the finally ends the batch even if either step throws.
            relationsGrid.BeginDataUpdate();
            try
            {
                relationsGrid.BuildGridColumns(columns, initializeColumn: InitializeColumn);
                relationsGrid.ItemsSource = dataSource;
        } finally {
                relationsGrid.EndDataUpdate();
            }
            // Taken after the update so the descriptors match the new columns.
            _propertyDescriptors =
                new PropertyDescriptorCollection(
                    relationsGrid.DataController.Columns.Select(c => c.PropertyDescriptor).ToArray());
        }

        void InitializeColumn(GridColumn column, ColumnDescription description)
        {
            column.Header = description;
            // Non-relation columns keep the grid's default display and editor. Relation columns
            // get their display and popup templates from resources, a popup editor that accepts no
            // typed text, and a checked-list filter popup.
            if (description.DataType != RelationDataType)
                return;
            column.DisplayTemplate = (ControlTemplate) FindResource("RelationsDisplayTemplate");
            column.EditSettings = new DevExpress.Xpf.Editors.Settings.PopupBaseEditSettings
            {
                IsTextEditable = false,
                PopupContentTemplate = (ControlTemplate)FindResource("RelationsEditTemplate")
            };
            column.FilterPopupMode = FilterPopupMode.CheckedList;
        }

        private void RelationsEditControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The popup's items are the relation types the view model offers.
            ((RelationsEditControl)sender).RelationTypes = _viewModel.RelationTypes;
        }

        /// <summary>
        /// OK closes the popup and cancel discards it; either way the grid's active editor is
        /// closed afterwards.
        /// </summary>
        private void RelationsEditControl_EditingCompleted(object sender, EditingCompletedEventArgs e)
        {
            var popup = (DevExpress.Xpf.Editors.PopupBaseEdit)relationsGrid.View.ActiveEditor;
            if (e.IsOk)
                popup.ClosePopup();
            else
                popup.CancelPopup();
            relationsGrid.View.CloseEditor();
        }

        private void AlrolioTableView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // The checked-list items are the view model's relation types sorted by Order(), each
            // shown by its long caption and holding a FilterRelationValue that the row filter
            // reads back.
            if (e.Column.FieldType != RelationDataType)
                return;
            e.ComboBoxEdit.ItemsSource = _viewModel.RelationTypes.OrderBy(t => t.Order())
                .Select(t => new CustomComboBoxItem
                {
                    DisplayValue = t.ToLongCaption(),
                    EditValue = new FilterRelationValue(t)
                }).ToList();
        }

        /// <summary>
        /// Wraps one relation type as a filter operand; CustomRowFilter casts the operands back to
        /// this type.
        /// </summary>
        private sealed class FilterRelationValue
        {
            public FilterRelationValue(UserToGroupRelationTypes value)
            {
                Value = value;
            }

            public UserToGroupRelationTypes Value { get; }

            public override string ToString()
            {
                return Value.ToShortCaption();
            }
        }

        private void relationsGrid_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // With no filter the event is left unhandled, and the grid's own filtering applies.
            if (relationsGrid.FilterCriteria == null)
                return;
            var isVisible = true;
            var row = relationsGrid.GetRowByListIndex(e.ListSourceRowIndex);
            // Columns combine with AND: the first column whose filter rejects the row hides it and
            // stops the loop, and columns without a filter are skipped.
            foreach (PropertyDescriptor descr in _propertyDescriptors)
            {
                var filter = relationsGrid.GetColumnFilterCriteria(descr.Name);
                if (filter == null)
                    continue;
                if (descr.PropertyType == RelationDataType)
                {
                    var propValue = (RelationEditValue)descr.GetValue(row);
                    // The checked-list filter is read as an InOperator of FilterRelationValue
                    // operands, and the row passes if its flags contain any checked type. With
                    // types A and B checked, a cell holding B passes and a cell holding neither
                    // fails.
                    var valueIsOk = ((InOperator) filter).Operands
                        .Select(o => ((FilterRelationValue) ((OperandValue) o).Value).Value)
                        .Any(v => propValue.Value.HasFlag(v));
                    if (valueIsOk)
                        continue;
                    isVisible = false;
                    break;
                }
                // Other columns are evaluated case-sensitively against the row, using the current
                // column descriptors.
                var evaluator = new ExpressionEvaluator(_propertyDescriptors, filter, caseSensitive: true);
                if ((bool)evaluator.Evaluate(row) == true)
                    continue;
                isVisible = false;
                break;
            }
            e.Visible = isVisible;
            // Handled makes the grid use this visibility instead of its own filter result.
            e.Handled = true;
        }
    }
}
