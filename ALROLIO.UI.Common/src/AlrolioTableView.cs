/*
 * Adds an optional hover highlight: when ShowTurnstile is set before initialization, the row under
 * the mouse and every cell of the column under the mouse get TurnstileBackground. Column hover is
 * tracked by an attached boolean on each GridColumn. OnMouseMove updates that flag, and a cell
 * style trigger reads it through the cell's column. Row hover uses the standard IsMouseOver
 * trigger.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ALROLIO.UI.Common
{
    public class AlrolioTableView : TableView
    {
        /// <summary>
        /// Attached to GridColumn objects rather than to visual elements; the default is false.
        /// </summary>
        public static readonly DependencyProperty IsColumnMouseOverProperty =
            DependencyProperty.RegisterAttached("IsColumnMouseOver", typeof(bool), typeof(AlrolioTableView), new UIPropertyMetadata(false));

        public bool ShowTurnstile { get; set; }

        public Brush TurnstileBackground { get; set; }

        public AlrolioTableView()
        {
            // Light grey with alpha 180 of 255, so content under the highlight stays partly
            // visible.
            TurnstileBackground = new SolidColorBrush(new Color()
            {
                A = 180,
                R = 220,
                G = 220,
                B = 220
            });
        }

        public static bool GetIsColumnMouseOver(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsColumnMouseOverProperty);
        }

        public static void SetIsColumnMouseOver(DependencyObject obj, bool value)
        {
            obj.SetValue(IsColumnMouseOverProperty, value);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // ShowTurnstile is read only here, so setting it after initialization has no effect.
            // When it is true, any RowStyle and CellStyle assigned earlier are replaced.
            if (!ShowTurnstile)
                return;

            RowStyle = new Style
            {
                Setters =
                {
                    new Setter
                    {
                        // A dynamic resource, so the row foreground follows runtime changes to the
                        // GridRowForeground resource.
                        Property = ForegroundProperty,
                        Value = new DynamicResourceExtension("GridRowForeground")
                    }
                },
                Triggers =
                {
                    new Trigger
                    {
                        Property = IsMouseOverProperty,
                        Value = true,
                        Setters =
                        {
                            new Setter
                            {
                                Property = BackgroundProperty,
                                Value = TurnstileBackground
                            }
                        }
                    }
                }
            };

            CellStyle = new Style
            {
                Triggers =
                {
                    new DataTrigger
                    {
                        // The path "Column.(0)" reads the attached property, passed as the first
                        // path parameter, from the Column of the cell element the binding starts
                        // at.
                        Binding = new Binding
                        {
                            Path = new PropertyPath("Column.(0)", AlrolioTableView.IsColumnMouseOverProperty),
                            RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                        },
                        Value = true,
                        Setters =
                        {
                            new Setter
                            {
                                Property = BackgroundProperty,
                                Value = TurnstileBackground
                            }
                        }
                    }
                }
            };
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            TableViewHitInfo hitInfo = CalcHitInfo(e.OriginalSource as DependencyObject);
            // Outside a data cell every column flag is cleared, so no column stays highlighted.
            if (!hitInfo.InRowCell)
            {
                foreach (GridColumn col in Columns)
                {
                    AlrolioTableView.SetIsColumnMouseOver(col, false);
                }
                return;
            }

            foreach (GridColumn col in Columns)
            {
                // Only the hovered column gets true and all others are reset, so moving from one
                // column to the next moves the highlight.
                AlrolioTableView.SetIsColumnMouseOver(col, col == hitInfo.Column);
            }
        }
    }
}
