/*
 * Sets up a range editor over the minutes of a single day. It exposes `SelectionStart` and
 * `SelectionEnd` as integer dependency properties that both default to 0.
 */
using System;
using System.Windows;

namespace ALROLIO.UI.Controls
{
    public partial class TimeRangeEditor
    {
        public static readonly DependencyProperty SelectionStartProperty =
            DependencyProperty.Register(
                "SelectionStart", typeof(int), typeof(TimeRangeEditor), new UIPropertyMetadata(0));

        public static readonly DependencyProperty SelectionEndProperty =
            DependencyProperty.Register(
                "SelectionEnd", typeof(int), typeof(TimeRangeEditor), new UIPropertyMetadata(0));

        public int SelectionStart
        {
            get { return (int)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public int SelectionEnd
        {
            get { return (int)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }

        public TimeRangeEditor()
        {
            this.InitializeComponent();

            editor.Minimum = 0;
            // `TimeSpan.FromDays(1).TotalMinutes` is 1440, so the range runs from 0 to 1439, the
            // last minute of the day.
            editor.Maximum = TimeSpan.FromDays(1).TotalMinutes - 1;
        }
    }
}
