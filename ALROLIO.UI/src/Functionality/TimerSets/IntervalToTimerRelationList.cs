/*
 * Turns a list of intervals into a bindable table whose columns are built as PropertyDescriptors.
 * It starts with three Interval properties, then position and availability columns, then one
 * checkbox column per timer. Each timer column reads and writes the interval–timer relation
 * through TimerRelationPropertyDescriptor. Timers added or removed later change the column set and
 * raise TimerAdded or TimerRemoved with the affected descriptor, so a view can add or drop its
 * column. ReloadAllTimers rebuilds every column from the full timer list given at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ALROLIO.Common.Extensions;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.TimerSets
{
    internal class IntervalToTimerRelationList : TypedBindingList<Interval>
    {
        public delegate void TimerNotifyDlg(TimerRelationPropertyDescriptor descriptor);
        public event TimerNotifyDlg TimerAdded;
        public event TimerNotifyDlg TimerRemoved;

        private IList<Interval> _intervals;
        private IList<Timer> _timers;
        private IList<Timer> _allTimers;

        /// <summary>
        /// Gives each timer a stable column number. The dictionary and counter are never reset, so
        /// a timer keeps its number across reloads and numbers are not reused.
        /// </summary>
        private Dictionary<Timer, int> _timersNameIds = new Dictionary<Timer, int>();

        private Timer _guestTimer;
        private int _timersCounter;

        /// <summary>
        /// The current column set, rebuilt by ReloadAllTimers and changed in place by AddTimer and
        /// RemoveTimer.
        /// </summary>
        private IList<PropertyDescriptor> _properties;

        private IVersionStrategy _versionStrategy;

        private IsIntervalGuestAvailablePropertyDescriptor _isGuestTimerAvailable;
        private IsTimerAvailablePropertyDescriptor _isTimerALightAvailable;
        private IsTimerAvailablePropertyDescriptor _isTimerBLightAvailable;

        /// <summary>
        /// The base list and _intervals are separate copies of the intervals, so later changes to
        /// the caller's list do not affect this table.
        /// </summary>
        public IntervalToTimerRelationList(IList<Interval> intervals, IList<Timer> timers, IVersionStrategy versionStrategy)
            : base(intervals.ToList())
        {
            _versionStrategy = versionStrategy;

            _allTimers = timers;
            _intervals = intervals.ToList();
            ReloadAllTimers();
        }

        protected override PropertyDescriptorCollection getItemPropertiesCollection(PropertyDescriptor[] listAccessors)
        {
            // Wraps the current descriptors in a new collection on each call, so timer columns
            // added or removed since the last call are included.
            return new PropertyDescriptorCollection(_properties.ToArray());
        }

        public void AddTimer(Timer timer)
        {
            // _timers is a copy filtered from _allTimers, so the caller's list is not changed. A
            // later ReloadAllTimers drops timers that were added only here.
            _timers.Add(timer);
            var descriptor = AddTimerDescriptor(_properties, timer);

            if (TimerAdded != null)
            {
                TimerAdded.Invoke(descriptor);
            }
        }

        public void RemoveTimer(Timer timer)
        {
            _timers.Remove(timer);
            // Finds the timer's column by timer reference. If none is found, removing null changes
            // nothing and handlers receive null.
            var descriptor = _properties.OfType<TimerRelationPropertyDescriptor>().SingleOrDefault(p => p.Timer == timer);
            _properties.Remove(descriptor);

            if (TimerRemoved != null)
            {
                TimerRemoved.Invoke(descriptor);
            }
        }

        public int TimersCount
        {
            get { return _timers.Count; }
        }

        public void ReloadAllTimers()
        {
            // The guest timer is kept apart from user timers. TimersCount excludes it, and only
            // the first guest timer found is used.
            _timers = _allTimers.Where(t => !t.IsGuestTimer).ToList();
            _guestTimer = _allTimers.FirstOrDefault(t => t.IsGuestTimer);
            // Renames the guest timer entity itself to the localized guest name, so that name is
            // what gets shown and stored.
            if (_guestTimer != null && _guestTimer.Name != TimerSetsViewStrings.GuestTimerName)
            {
                _guestTimer.Name = TimerSetsViewStrings.GuestTimerName;
            }
            _properties = InitializeDescriptors();
        }

        private TimerRelationPropertyDescriptor AddTimerDescriptor(IList<PropertyDescriptor> properties, Timer timer)
        {
            if (!_timersNameIds.ContainsKey(timer))
            {
                // The first timer ever seen gets 1 and the column name "Timer1", the next gets
                // "Timer2", and so on.
                _timersNameIds[timer] = ++_timersCounter;
            }

            var descriptor = new TimerRelationPropertyDescriptor("Timer" + _timersNameIds[timer], timer);

            // Under UserInterval96, the first user timer takes the A-light slot and the next
            // takes B-light. A third keeps the Default type and no availability check. Every other
            // case is Default.
            if (_versionStrategy.CurrentVersion == AppVersion.UserInterval96 && timer.TimerType == IntervalTimerType.User)
            {
                // Only descriptors already in the passed list are checked. During
                // InitializeDescriptors, the order of _timers therefore decides which timer gets
                // A-light and which gets B-light. The guest column has its own type and blocks
                // neither slot.
                var timerProperties = properties.OfType<TimerRelationPropertyDescriptor>();
                if (timerProperties.All(p => p.TimerType != TimerRelationPropertyDescriptor.TimerCreationType.TimerALight))
                {
                    descriptor.TimerType = TimerRelationPropertyDescriptor.TimerCreationType.TimerALight;
                    descriptor.IsTimerALightAvailable = _isTimerALightAvailable;
                }
                else if (timerProperties.All(p => p.TimerType != TimerRelationPropertyDescriptor.TimerCreationType.TimerBLight))
                {
                    descriptor.TimerType = TimerRelationPropertyDescriptor.TimerCreationType.TimerBLight;
                    descriptor.IsTimerBLightAvailable = _isTimerBLightAvailable;
                }
            }
            else
            {
                descriptor.TimerType = TimerRelationPropertyDescriptor.TimerCreationType.Default;
            }

            properties.Add(descriptor);

            return descriptor;
        }

        /// <summary>
        /// Column order is days range, start, end, position, guest availability, the optional
        /// A/B-light availability columns, the guest timer, then the user timers. The availability
        /// descriptors must exist before timer descriptors are created, because those read the
        /// fields.
        /// </summary>
        private IList<PropertyDescriptor> InitializeDescriptors()
        {
            var properties = TypeDescriptor.GetProperties(typeof(Interval));
            var descriptors = new List<PropertyDescriptor>
            {
                properties[EntityAttributes.Interval_IntervalDaysRangeId],
                properties[EntityAttributes.Interval_StartTime],
                properties[EntityAttributes.Interval_EndTime]
            };

            // Throws if Interval lacks any of the three named properties, because TypeDescriptor
            // returns null for unknown names.
            if (descriptors.Contains(null))
            {
                throw new InvalidOperationException("Interval does not have properties required for IntervalToTimerRelationList");
            }

            descriptors.Add(new IntervalPositionPropertyDescriptor(_intervals));

            // The guest may use the intervals with the lowest IntervalIds, up to
            // GuestTimerPeriodsCount. For example, a count of 5 allows the five smallest ids. The
            // query is lazy and runs again on each availability read.
            var availableGuestIntervals = _intervals.OrderBy(i => i.IntervalId).Take(_versionStrategy.GuestTimerPeriodsCount);
            _isGuestTimerAvailable = new IsIntervalGuestAvailablePropertyDescriptor(availableGuestIntervals);
            descriptors.Add(_isGuestTimerAvailable);

            if (_versionStrategy.CurrentVersion == AppVersion.UserInterval96)
            {
                // A-light covers the first half of _intervals in list order, not id order, and
                // B-light covers everything after it. For example, a UserIntervalCount of 96
                // splits the list at 48, and integer division means 95 splits at 47.
                _isTimerALightAvailable = new IsTimerAvailablePropertyDescriptor("IsTimerALightAvailable", interval => _intervals.Take(_versionStrategy.UserIntervalCount / 2).Contains(interval));
                descriptors.Add(_isTimerALightAvailable);

                _isTimerBLightAvailable = new IsTimerAvailablePropertyDescriptor("IsTimerBLightAvailable", interval => _intervals.Skip(_versionStrategy.UserIntervalCount / 2).Contains(interval));
                descriptors.Add(_isTimerBLightAvailable);
            }

            if (_guestTimer != null)
            {
                descriptors.Add(new TimerRelationPropertyDescriptor("GuestTimer", _guestTimer)
                {
                    TimerType = TimerRelationPropertyDescriptor.TimerCreationType.GuestTimer,
                    IsGuestTimerAvailable = _isGuestTimerAvailable
                });
            }

            foreach (var timer in _timers)
            {
                AddTimerDescriptor(descriptors, timer);
            }

            return descriptors;
        }
    }
}
