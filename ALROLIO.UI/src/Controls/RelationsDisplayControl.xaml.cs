/*
 * Shows one relation as either an error icon with its message as a tooltip or a text value with a
 * multi-line tooltip, and highlights the row when the relation is selected. Everything is rebuilt
 * from the new data context whenever it changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ALROLIO.Dal.Entities;
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;

namespace ALROLIO.UI.Controls
{
    public partial class RelationsDisplayControl
    {
        public RelationsDisplayControl()
        {
            this.InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Resets to a blank, unhighlighted state first, so nothing from the previous data
            // context survives.
            mainLayout.Background = Brushes.Transparent;
            imgError.Visibility   = Visibility.Collapsed;
            tbxText.Visibility    = Visibility.Collapsed;

            var relation = e.NewValue as RelationInfo;
            // A data context that is not a `RelationInfo` leaves the control blank.
            if (relation == null)
            {
                return;
            }

            if (relation.IsSelected)
            {
                // Uses a resource reference so the highlight follows later changes to the
                // `EditedRowBrush` resource.
                mainLayout.SetResourceReference(Panel.BackgroundProperty, "EditedRowBrush");
            }

            var error = relation.Data as RelationError;
            if (error != null)
            {
                imgError.ToolTip = error.Error;
                imgError.Visibility = Visibility.Visible;
                // An error takes precedence, so the text part stays hidden.
                return;
            }

            var val = (RelationEditValue)relation.Data;
            if (val != null)
            {
                tbxText.Text = val.ToString();
                // The tooltip puts each long caption on its own line.
                tbxText.ToolTip = val.Value.ToLongCaptions(Environment.NewLine);
                tbxText.Visibility = Visibility.Visible;
            }
        }
    }
}
