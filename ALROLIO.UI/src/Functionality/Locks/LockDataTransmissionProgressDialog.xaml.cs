/*
 * Code-behind for a progress window whose DataContext is a
 * LockDataTransmissionProgressDialogModel. It collapses one of two detail rows depending on that
 * model, shows localized text for the lock grid's status columns, and turns window closing into
 * the model's cancel command. The internal methods SelectItem, UpdateItemStatus and
 * UpdateDataPortion are called from outside and pass their work through RunAsynch.
 * UpdateItemStatus rebuilds the RSSI and LQI chart series together with their min/max lines and
 * titles. UpdateDataPortion then replaces single points and refreshes the bounds, all wrapped in
 * paired BeginInit/EndInit calls.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using ALROLIO.Common.Extensions;
using ALROLIO.Common.Modules.Common;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.UI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq.Expressions;
using ALROLIO.UI.Common;
using ALROLIO.Dal.Entities;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for LockDataTransmissionProgressDialog.xaml
    /// </summary>
    public partial class LockDataTransmissionProgressDialog : DevExpress.Xpf.Core.DXWindow
    {
        public LockDataTransmissionProgressDialog()
        {
            InitializeComponent();

            // This flag is static, so setting it affects every DevExpress grid in the process, not
            // only this window's grid.
            DXGridDataController.DisableThreadingProblemsDetection = true;

            DataContextChanged += LockDataTransmissionProgressDialog_DataContextChanged;
        }

        private void LockDataTransmissionProgressDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Model is null whenever the DataContext is missing or is not the dialog model, and
            // then the layout is left as the XAML defines it.
            if (Model == null)
                return;

            // Exactly one of the two detail rows is shrunk to zero height, so only the extended or
            // only the base transmission details stay visible.
            if (Model.ShowExtendedTransmissionInfo)
                _transmissionDetailsRowBase.Height = new GridLength(0);
            else
                _transmissionDetailsRowExtended.Height = new GridLength(0);
        }

        /// <summary>
        /// The 'as' cast gives null instead of throwing when the DataContext has another type.
        /// </summary>
        private LockDataTransmissionProgressDialogModel Model
        {
            get { return DataContext as LockDataTransmissionProgressDialogModel; }
        }

        /// <summary>
        /// Only rows that implement IPrgItem, and only the verification and transmission status
        /// columns, get custom text; all other cells keep their default display text.
        /// </summary>
        private void _locksGrid_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Row is IPrgItem)
            {
                var item = e.Row as IPrgItem;

                if (e.Column.FieldName == EntityAttributes.LockPrgItem_VerificationStatus)
                {
                    switch (item.VerificationStatus)
                    {
                        case LockItemVerificationStatus.Failed:
                            e.DisplayText = LocksViewStrings.LockVerificationStatusDisplayText_Failed;
                            break;

                        case LockItemVerificationStatus.NotVerified:
                            e.DisplayText = LocksViewStrings.LockVerificationStatusDisplayText_NotVerified;
                            break;

                        case LockItemVerificationStatus.Passed:
                            e.DisplayText = LocksViewStrings.LockVerificationStatusDisplayText_Passed;
                            break;

                        case LockItemVerificationStatus.WrongAdminCode:
                            e.DisplayText = LocksViewStrings.LockVerificationStatusDisplayText_WrongCode;
                            break;

                        default:
                            // An enum value not listed here throws while the grid renders the
                            // cell.
                            throw new NotSupportedException();
                    }
                }
                else if (e.Column.FieldName == EntityAttributes.LockPrgItem_DataTransmissionStatus)
                {
                    switch (item.DataTransmissionStatus)
                    {
                        case LockItemTransmissionStatus.NotStarted:
                            e.DisplayText = LocksViewStrings.TransmissionStatusDisplayText_Wait;
                            break;

                        case LockItemTransmissionStatus.Error:
                            e.DisplayText = LocksViewStrings.TransmissionStatusDisplayText_Error;
                            break;

                        case LockItemTransmissionStatus.Ok:
                            e.DisplayText = LocksViewStrings.TransmissionStatusDisplayText_Completed;
                            break;

                        case LockItemTransmissionStatus.Skipped:
                            e.DisplayText = LocksViewStrings.TransmissionStatusDisplayText_Skipped;
                            break;

                        default:
                            // As above, any transmission status without a case throws during
                            // rendering.
                            throw new NotSupportedException();
                    }
                }
            }
        }

        /// <summary>
        /// Negative values show as a dash, so -1 shows "-" and 42 shows "42"; Handled makes the
        /// editor use this text.
        /// </summary>
        private void ProgressBarEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (Convert.ToDouble(e.EditValue) < 0)
                e.DisplayText = "-";
            else
                e.DisplayText = e.EditValue.ToString();

            e.Handled = true;
        }

        /// <summary>
        /// The chart is asked to refresh its data after each resize.
        /// </summary>
        private void _transmitIndicatorsChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((ChartControl)sender).UpdateData();
        }

        /// <summary>
        /// Each double-click flips the legend between visible and hidden.
        /// </summary>
        private void _transmitIndicatorsChart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // invert state
            _transmitIndicatorsLegend.SetVisible(!_transmitIndicatorsLegend.GetVisible());
        }

        /// <summary>
        /// The window cannot be closed while a cancellation is in progress. Otherwise closing by
        /// any way runs the cancel command with the event args: it asks, cancels the running
        /// stage and closes the window once that is done.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            if (Model.IsInCancellation)
                e.Cancel = true;
            else
                Model.CancelActionCommand.Execute(e);
        }

        /// <summary>
        /// The list index is turned into a grid row handle, which can differ from it once the grid
        /// is sorted or grouped.
        /// </summary>
        internal void SelectItem(int index)
        {
            this.RunAsynch(() =>
            {
                int rowIndex = _locksGrid.GetRowHandleByListIndex(index);

                // int.MinValue is the handle returned when no row matches, and in that case the
                // focus stays where it was.
                if (rowIndex != int.MinValue)
                    _locksGrid.View.FocusedRowHandle = rowIndex;
            });
        }

        /// <summary>
        /// Both series are cleared and rebuilt from the status, with each point's argument being
        /// its position as text ("0", "1", ...), and the chart is wrapped in BeginInit/EndInit so
        /// it redraws once.
        /// </summary>
        internal void UpdateItemStatus(LockDataTransmissionProgressDialogModel.ItemStatus status)
        {
            this.RunAsynch(() =>
            {
                _transmitIndicatorsChart.BeginInit();

                _rssiValue.Points.Clear();

                // Select with an index pairs each point with its position, which becomes the chart
                // argument.
                var rssiPoints = status.RSSI.Points.Select((p, ind) => new { Point = p, Ind = ind });
                foreach (var rssiPoint in rssiPoints)
                {
                    var point = new SeriesPoint();
                    point.Argument = rssiPoint.Ind.ToString();
                    point.Value = rssiPoint.Point.Value;
                    _rssiValue.Points.Add(point);
                }

                SetMinMax(true, status.RSSI.MinValue, status.RSSI.MaxValue);

                _lqiValue.Points.Clear();

                var lqiPoints = status.LQI.Points.Select((p, ind) => new { Point = p, Ind = ind });
                foreach (var lqiPoint in lqiPoints)
                {
                    var point = new SeriesPoint();
                    point.Argument = lqiPoint.Ind.ToString();
                    point.Value = lqiPoint.Point.Value;
                    _lqiValue.Points.Add(point);
                }

                SetMinMax(false, status.LQI.MinValue, status.LQI.MaxValue);

                _transmitIndicatorsChart.EndInit();
            });
        }

        /// <summary>
        /// Only one point per series is replaced: the one just before the frame's CurrentPosition,
        /// so a position of 5 overwrites the point at index 4.
        /// </summary>
        internal void UpdateDataPortion(IPrgItem progItem, HardwareTransmitAsyncResultDataPortion dataPortion)
        {
            this.RunAsynch(() =>
            {
                BeginPointsUpdate();

                var allRssi = progItem.RSSI.CurrentFrame;
                // The point is set at an existing index rather than appended, so it relies on the
                // series already holding a point there, as filled by UpdateItemStatus.
                SetPoint(true, dataPortion.RSSI, allRssi.CurrentPosition - 1, allRssi.MinValue, allRssi.MaxValue);

                var allLqi = progItem.LQI.CurrentFrame;
                SetPoint(false, dataPortion.LQI, allLqi.CurrentPosition - 1, allLqi.MinValue, allLqi.MaxValue);

                EndPointsUpdate();
            });
        }

        /// <summary>
        /// Must be paired with EndPointsUpdate, which ends init on the same ten elements, so that
        /// point and bound changes are applied as one batch.
        /// </summary>
        private void BeginPointsUpdate()
        {
            _rssiValue.BeginInit();
            _rssiMaxValue.BeginInit();
            _rssiMinValue.BeginInit();

            _rssiMinValueTitle.BeginInit();
            _rssiMaxValueTitle.BeginInit();

            _lqiValue.BeginInit();
            _lqiMinValue.BeginInit();
            _lqiMaxValue.BeginInit();

            _lqiMinValueTitle.BeginInit();
            _lqiMaxValueTitle.BeginInit();
        }

        private void EndPointsUpdate()
        {
            _rssiValue.EndInit();
            _rssiMaxValue.EndInit();
            _rssiMinValue.EndInit();

            _rssiMinValueTitle.EndInit();
            _rssiMaxValueTitle.EndInit();

            _lqiValue.EndInit();
            _lqiMinValue.EndInit();
            _lqiMaxValue.EndInit();

            _lqiMinValueTitle.EndInit();
            _lqiMaxValueTitle.EndInit();
        }

        /// <summary>
        /// The argument is the position as text, matching the arguments UpdateItemStatus assigns,
        /// so the replaced point keeps its place on the axis.
        /// </summary>
        private void SetPoint(bool isRssi, double value, int position, double min, double max)
        {
            var point = new SeriesPoint();
            point.Argument = position.ToString();
            point.Value = value;

            if (isRssi)
                _rssiValue.Points[position] = point;
            else
                _lqiValue.Points[position] = point;

            SetMinMax(isRssi, min, max);
        }

        /// <summary>
        /// isRssi selects which pair of bound lines and titles gets the new minimum and maximum.
        /// </summary>
        private void SetMinMax(bool isRssi, double min, double max)
        {
            if (isRssi)
            {
                _rssiMinValue.Value = min;
                _rssiMaxValue.Value = max;

                _rssiMinValueTitle.Content = FormatValue(isRssi, min);
                _rssiMaxValueTitle.Content = FormatValue(isRssi, max);
            }
            else
            {
                _lqiMinValue.Value = min;
                _lqiMaxValue.Value = max;

                _lqiMinValueTitle.Content = FormatValue(isRssi, min);
                _lqiMaxValueTitle.Content = FormatValue(isRssi, max);
            }
        }

        /// <summary>
        /// "f0" rounds to a whole number, so -67.6 becomes "-68" before it goes into the localized
        /// RSSI or LQI title format.
        /// </summary>
        private static string FormatValue(bool isRssi, double value)
        {
            return 
                string.Format(
                    isRssi ? LocksViewStrings.TransmissionProgressDialog_RSSIBoundTitle : LocksViewStrings.TransmissionProgressDialog_LQIBoundTitle,
                    value.ToString("f0"));
        }
    }
}
