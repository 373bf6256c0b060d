/*
 * Editable boolean column that links one Timer to Interval rows. Reading reports whether the
 * interval lists the timer, and writing adds or removes the link on both the interval and the
 * timer. TimerType decides which availability descriptor must approve a write. A guest or light
 * column whose matching descriptor is unset throws on write, while an interval that descriptor
 * rejects is left unchanged without error. Default columns accept any write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.TimerSets
{
    internal class TimerRelationPropertyDescriptor : PropertyDescriptor
    {
        private readonly Timer _timer;

        /// <summary>
        /// The role of the column: a plain timer, the guest timer, or one of the two v2011 light
        /// timers, each with its own availability rule.
        /// </summary>
        public enum TimerCreationType
        {
            Default,
            GuestTimer,
            TimerALight,
            TimerBLight
        }

        public TimerRelationPropertyDescriptor(string name, Timer timer)
            : base(name, null)
        {
            _timer = timer;
        }

        /// <summary>
        /// Must be set before any write, since it selects the availability check; an unset property
        /// is Default, which applies no check.
        /// </summary>
        public TimerCreationType TimerType { get; set; }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(Interval); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof(bool); }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(object component, object value)
        {
            var interval = (Interval)component;

            // If either side's collection is missing, the write is dropped without error.
            if (interval.Timers == null || _timer.Intervals == null)
                // improper initialization.
                return;

            //allow to set value only if proper Interval template was selected
            if (TimerType == TimerCreationType.GuestTimer)
            {
                if (IsGuestTimerAvailable == null)
                {
                    throw new InvalidOperationException("IsGuestTimerAvailable is null for GuestTimer");
                }

                // The cast relies on the availability descriptors returning a boxed bool.
                if (!(bool)IsGuestTimerAvailable.GetValue(component))
                {
                    return;
                }
            }
            else if (TimerType == TimerCreationType.TimerALight)
            {
                if (IsTimerALightAvailable == null)
                {
                    throw new InvalidOperationException("IsTimerALightAvailable is null for TimerALight");
                }
                if (!(bool)IsTimerALightAvailable.GetValue(component))
                {
                    return;
                }
            }
            else if (TimerType == TimerCreationType.TimerBLight)
            {
                if (IsTimerBLightAvailable == null)
                {
                    throw new InvalidOperationException("IsTimerBLightAvailable is null for TimerBLight");
                }
                if (!(bool)IsTimerBLightAvailable.GetValue(component))
                {
                    return;
                }
            }

            // value must be a boxed bool. Linking again when the interval already lists the timer
            // does nothing, so repeated checks add no duplicates.
            if ((bool) value)
            {
                if (!interval.Timers.Contains(_timer))
                {
                    interval.Timers.Add(_timer);
                    _timer.Intervals.Add(interval);
                }
            }
            else
            {
                // Unlinking runs on both sides without first checking that the link exists.
                interval.Timers.Remove(_timer);
                _timer.Intervals.Remove(interval);
            }
        }

        public override object GetValue(object component)
        {
            var interval = (Interval)component;

            if (interval.Timers == null)
            {
                // An interval without a Timers collection reads as unchecked.
                return false;
            }

            return interval.Timers.Contains(_timer);
        }

        /// <summary>
        /// Only the descriptor that matches TimerType is consulted; the others may stay null.
        /// </summary>
        public IsIntervalGuestAvailablePropertyDescriptor IsGuestTimerAvailable { get; set; }
        public IsTimerAvailablePropertyDescriptor IsTimerALightAvailable { get; set; }
        public IsTimerAvailablePropertyDescriptor IsTimerBLightAvailable { get; set; }

        public string TimerName
        {
            get { return _timer.Name; }
            // Writes through to the Timer entity, so a renamed column renames the timer everywhere
            // it is shown.
            set { _timer.Name = value; }
        }

        public Timer Timer
        {
            get { return _timer; }
        }
    }
}
