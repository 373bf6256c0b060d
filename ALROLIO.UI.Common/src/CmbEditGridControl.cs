/*
 * Lets one plain left click on a combo-box cell open both that cell's editor and its dropdown. The
 * preview mouse handler checks the clicked element, the modifier keys and the hit position, then
 * queues the opening on the dispatcher.
 */
using System;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Threading;

namespace ALROLIO.UI.Common
{
    public class CmbEditGridControl : GridControl
    {
        private TableView TableView
        {
            get
            {
                return (TableView)View;
            }
        }

        /// <summary>
        /// The base handler runs first, so the grid handles the click (focus, selection) before the
        /// queued opening runs.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            DependencyObject source = e.OriginalSource as DependencyObject;
            BaseEdit baseEdit = BaseEdit.GetOwnerEdit(source);
            var editor = baseEdit as ComboBoxEdit;

            if (editor != null)
            {
                // Ctrl and Shift clicks are skipped, which leaves multi-selection gestures to the
                // grid.
                if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control) &&
                    !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) )
                {
                    TableViewHitInfoBase hitInfo = TableView.CalcHitInfo(e.OriginalSource as DependencyObject);

                    if (hitInfo.InRowCell)
                    {
                        // Deferred at Render priority so it runs after the current click is
                        // handled; ShowEditor then acts on the cell the click made current.
                        Dispatcher.BeginInvoke(new Action(() =>
                            {
                               TableView.ShowEditor();
                               var cmbEditor = TableView.ActiveEditor as ComboBoxEdit;
                               if (cmbEditor != null)
                               {
                                   // The new editor is laid out before its popup opens.
                                   cmbEditor.UpdateLayout();
                                   cmbEditor.ShowPopup();
                               }
                            }), DispatcherPriority.Render);
                    }
                }
            }
        }
    }
}
