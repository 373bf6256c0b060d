/*
 * Window code-behind that links the scanning view model to the scanner control and builds one
 * label-and-value row for each result item of the model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Functionality.Common.QrScanner
{
    public partial class ScanningWindow : DXWindow
    {
	    public ScanningWindow()
        {
            InitializeComponent();
        }

        private ScanningViewModel ViewModel => (ScanningViewModel) DataContext;

        void scanner_ScanCompleted(object sender, ScanCompletedEventArgs e)
        {
            ViewModel.ApplyResult(e.Result);
        }

        void DXWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Subscriptions move with the data context, so a replaced view model no longer starts
            // the scanner. The new model's ResultModel must already be set, because its items are
            // read here.
            if (e.OldValue is ScanningViewModel oldVm)
                oldVm.StartScanningRequested -= ViewModel_StartScanningRequested;

            if (e.NewValue is ScanningViewModel newVm)
            {
                newVm.StartScanningRequested += ViewModel_StartScanningRequested;
				SetResultItems(newVm.ResultModel.Items);
            }
        }

        void ViewModel_StartScanningRequested(object sender, EventArgs e)
        {
            scanner.Start();
        }
		
		private void SetResultItems(IEnumerable<IScanResultItem> items)
		{
			// Each item gets an auto-height row with its label in column 0 and a read-only editor
			// in column 1. Both elements use the item itself as DataContext, so the Label and Text
			// bindings resolve against the item, not the view model.
			gridResultItems.RowDefinitions.Clear();
			int iRow = 0;

			foreach (var item in items)
			{
				var rowDef = new RowDefinition { Height = new GridLength(0, GridUnitType.Auto)};
				gridResultItems.RowDefinitions.Add(rowDef);

				var labelUi = new TextBlock()
				{
					VerticalAlignment = VerticalAlignment.Center,
				};

				labelUi.SetBinding(TextBlock.TextProperty, new Binding(nameof(item.Label)) { Mode = BindingMode.OneWay });
				labelUi.DataContext = item;

				Grid.SetRow(labelUi, iRow);
				Grid.SetColumn(labelUi, 0);
				gridResultItems.Children.Add(labelUi);

				var valueUi = new TextEdit()
				{
                    IsReadOnly = true,
					Margin = new Thickness(4, 2, 0, 2)
				};
				valueUi.SetBinding(TextEdit.EditValueProperty, new Binding(nameof(item.Text)) { Mode = BindingMode.OneWay });
				valueUi.DataContext = item;

				Grid.SetRow(valueUi, iRow);
				Grid.SetColumn(valueUi, 1);
				gridResultItems.Children.Add(valueUi);

				iRow++;
			}
		}
    }
}
