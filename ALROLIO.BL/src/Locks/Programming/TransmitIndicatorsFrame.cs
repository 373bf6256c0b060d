/*
 * A frame is a fixed run of chart points, pre-filled with `initialValue` and steps `step` through
 * `step`+size-1, and written in order from position 0. `SetPoint` replaces the point at the
 * current position with a new value object and advances, throwing `OverflowException` once every
 * slot is written. `AddPoint` wraps back to position 0 instead, so the frame acts as a ring.
 * `MinValue` and `MaxValue` track every written value, but not the pre-filled ones. `Points` is an
 * `AsyncObservableCollection`, so replacements raise collection notifications.
 */
using ALROLIO.Common;
using System.Collections.ObjectModel;
using ALROLIO.Common.Collections;
using ALROLIO.Common.Modules.Common;

namespace ALROLIO.BL.Locks.Programming
{
    public class TransmitIndicatorsFrame : NotificationObject, ITransmitIndicatorsFrame
    {
        private int _position;
        private readonly int _startStep;
        /// <summary>
        /// The extremes start inverted, so the first written value, say 5, sets both min and max to
        /// 5.
        /// </summary>
        private double _maxValue = double.MinValue;
        private double _minValue = double.MaxValue;

        public TransmitIndicatorsFrame(int size, int step, double initialValue)
        {
            Points = new AsyncObservableCollection<ITransmitIndicatorValue>();
            for (int i = 0; i < size; i++)
            {
                // Pre-filled points bypass `AdjustMinMaxValues`, so they never affect min or max.
                Points.Add(new TransmitIndicatorValue(step + i, initialValue));
            }
            _startStep = step;
        }

        public ObservableCollection<ITransmitIndicatorValue> Points { get; private set; }

        public ITransmitIndicatorValue SetPoint(double value)
        {
            // `SetPoint` is the only path that advances past the end, and it stops at exactly
            // `Count`, so equality is enough to detect a full frame.
            if (_position == Points.Count)
            {
                throw new System.OverflowException();
            }
            AdjustMinMaxValues(value);

            TransmitIndicatorValue valueObj = new TransmitIndicatorValue(CurrentStep, value);
            Points[_position] = valueObj;
            GoToNextStep();
            return valueObj;
        }

        public ITransmitIndicatorValue AddPoint(double value)
        {
            // Wraps to the start: in a 3-point frame the fourth call overwrites position 0.
            if (_position >= Points.Count)
            {
                _position = 0;
            }
            // After the wrap this is true whenever `Points` has any entries; only a 0-size frame
            // falls through, gains one point, and from then on acts as a one-point ring.
            if (_position < Points.Count)
            {
                return SetPoint(value);
            }
            
            AdjustMinMaxValues(value);

            TransmitIndicatorValue valueObject = new TransmitIndicatorValue(CurrentStep, value);
            Points.Add(valueObject);
            GoToNextStep();
            return valueObject;
        }

        private void AdjustMinMaxValues(double value)
        {
            if (value < MinValue)
            {
                MinValue = value;
            }
            if (value > MaxValue)
            {
                MaxValue = value;
            }
        }

        private void GoToNextStep()
        {
            _position++;
        }

        public int CurrentStep
        {
            // This is the step given to the next written point: with a start of 4 and a position
            // of 2 it is 7.
            get { return _startStep + _position + 1; }
        }
        public int CurrentPosition
        {
            get { return _position; }
        }
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
    }
}
