/*
 * Holds one point of a transmission indicator chart: a sequence `Step` and a measured `Value`,
 * each raising a change notification when set. The parameterless constructor gives step 0 and
 * value 0.
 */
using ALROLIO.Common;
using ALROLIO.Common.Modules.Common;

namespace ALROLIO.BL.Locks.Programming
{
    public class TransmitIndicatorValue : NotificationObject, ITransmitIndicatorValue
    {
        private double _value;
        private double _step;

        /// <summary>
        /// Takes the step first and the value second; it sets the fields directly, so construction
        /// raises no notifications.
        /// </summary>
        public TransmitIndicatorValue(double step, double value)
        {
            _value = value;
            _step = step;
        }

        public TransmitIndicatorValue()
            : this(0, 0)
        {
        }

        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        public double Step
        {
            get { return _step; }
            set
            {
                _step = value;
                RaisePropertyChanged("Step");
            }
        }
    }
}
