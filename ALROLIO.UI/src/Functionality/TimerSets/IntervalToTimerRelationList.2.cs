/*
 * Binding list of intervals whose grid columns are built by hand instead of read from the Interval
 * type. The columns are three stored Interval properties, a position column, availability flags, a
 * guest timer column and one checkbox column per timer. The constructor copies the intervals and
 * calls ReloadAllTimers, which separates the guest timer from the rest and rebuilds the whole
 * descriptor list. AddTimer and RemoveTimer then change that list in place and raise TimerAdded or
 * TimerRemoved, so a grid can add or drop the matching column. getItemPropertiesCollection hands
 * out the current list each time it is asked.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ALROLIO.Common.Collections;
using ALROLIO.Dal.Entities;
using System.ComponentModel;
using ALROLIO.Common;
using ALROLIO.UI.Common;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.TimerSets
{
    /// <summary>
    /// Column-change notification; it carries the descriptor of the timer column that was added or
    /// removed.
    /// </summary>
    internal delegate void TimerNotifyDlg(PropertyDescriptor timerProperty);

    internal class IntervalToTimerRelationList : TypedBindingList<Interval>
    {
        private IList<Interval> _intervals;
        private IList<Timer> _timers;
        private IList<Timer> _allTimers;
        private Timer _guestTimer;
        /// <summary>
        /// Gives each timer a numeric suffix for its column name. The map survives ReloadAllTimers,
        /// so the same Timer keeps its "TimerN" name across reloads and re-adds.
        /// </summary>
        private readonly Dictionary<Timer, int> _timersNameIds = new Dictionary<Timer, int>();
        /// <summary>
        /// Only ever incremented, so a suffix number is never handed to a second timer.
        /// </summary>
        private int _timersCounter;
        private IList<PropertyDescriptor> _properties;
        private readonly IVersionStrategy _versionStrategy;

        //Caching descriptors. We don't want to rebuild them each time control triggers IsReadOnly event on each property concerning it
        private IsIntervalGuestAvailablePropertyDescriptor _isGuestTimerAvailable;
        /// <summary>
        /// The two light descriptors are created only for v2011 in InitializeDescriptors and stay
        /// null for other versions.
        /// </summary>
        private IsTimerAvailablePropertyDescriptor _isTimerALightAvailable;
        private IsTimerAvailablePropertyDescriptor _isTimerBLightAvailable;



        public event TimerNotifyDlg TimerAdded;
        public event TimerNotifyDlg TimerRemoved;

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
            // A new collection is built on each call, so columns added or removed since the last
            // query show up in the next one.
            return new PropertyDescriptorCollection(_properties.ToArray());
        }

        public void AddTimer(Timer timer)
        {
            // In v2011, the new column's light role depends on which roles existing columns
            // already hold, so the order of additions matters.
            _timers.Add(timer);
            
            var descriptor = AddTimerDescriptor(_properties, timer);

            if (TimerAdded != null)
            {
                TimerAdded(descriptor);
            }
        }

        public void RemoveTimer(Timer timer)
        {
            _timers.Remove(timer);

            // If the timer has no column, descriptor is null: nothing is removed and handlers
            // receive null. Two columns for the same timer would make SingleOrDefault throw.
            var descriptor = _properties.OfType<TimerRelationPropertyDescriptor>().SingleOrDefault(p => p.Timer == timer);
            _properties.Remove(descriptor);

            if (TimerRemoved != null)
            {
                TimerRemoved(descriptor);
            }
        }

        public int TimersCount
        {
            get { return _timers.Count; }
        }

        public void ReloadAllTimers()
        {
            // _timers is a new list, so AddTimer and RemoveTimer never alter the _allTimers
            // collection passed in.
            _timers = _allTimers.Where(t => !t.IsGuestTimer).ToList();

            // Only the first guest timer gets a column; any further guest timers appear in neither
            // the guest column nor _timers.
            _guestTimer = _allTimers.FirstOrDefault( t => t.IsGuestTimer);

            if (_guestTimer != null)
            {
                //update name for guest timer:
                if (_guestTimer.Name != TimerSetsViewStrings.GuestTimerName)
                {
                    // The localized name is written onto the shared Timer entity itself, not onto
                    // a copy.
                    _guestTimer.Name = TimerSetsViewStrings.GuestTimerName;
                }
            }

            // Rebuilding also replaces the cached availability descriptors, so columns from
            // earlier builds keep references to the old ones.
            _properties = InitializeDescriptors();
        }

        /// <summary>
        /// Only the first two ALROLIO timers in v2011 get light roles (A then B); a third gets
        /// neither and keeps TimerType Default, with no availability check.
        /// </summary>
        private TimerRelationPropertyDescriptor AddTimerDescriptor(IList<PropertyDescriptor> properties, Timer timer)
        {
            // The first timer seen gets 1 and a column named "Timer1", the next "Timer2". A timer
            // that is removed and added again reuses its old number.
            if (!_timersNameIds.ContainsKey(timer))
            {
                _timersNameIds[timer] = ++_timersCounter;
            }
            var timerDescriptor = new TimerRelationPropertyDescriptor("Timer" + _timersNameIds[timer], timer);
            
            //Locking combo or adding lights if this is timer light
            if (_versionStrategy.CurrentVersion == AppVersion.v2011 && timer.TimerType == IntervalTimerType.ALROLIO)
            {
                var timerCheckBoxes = properties.OfType<TimerRelationPropertyDescriptor>();

                // Roles are chosen by scanning the descriptors already in properties. If the
                // A-light column was removed, the next ALROLIO timer takes role A again.
                if (timerCheckBoxes.All(p => p.TimerType != TimerRelationPropertyDescriptor.TimerCreationType.TimerALight))
                {
                    timerDescriptor.TimerType = TimerRelationPropertyDescriptor.TimerCreationType.TimerALight;
                    timerDescriptor.IsTimerALightAvailable = _isTimerALightAvailable;
                }
                else if (timerCheckBoxes.All(p => p.TimerType != TimerRelationPropertyDescriptor.TimerCreationType.TimerBLight))
                {
                    timerDescriptor.TimerType = TimerRelationPropertyDescriptor.TimerCreationType.TimerBLight;
                    timerDescriptor.IsTimerBLightAvailable = _isTimerBLightAvailable;
                }
            }
            else
            {
                timerDescriptor.TimerType = TimerRelationPropertyDescriptor.TimerCreationType.Default;
            }
            properties.Add(timerDescriptor);
            return timerDescriptor;
        }

        private IList<PropertyDescriptor> InitializeDescriptors()
        {
            // this will return all Intervals properties (marked with Attribute)
            PropertyDescriptorCollection intervalDescriptors = TypeDescriptor.GetProperties(typeof(Interval));

            // keep only the required Interval properties
            var result = new List<PropertyDescriptor>();
            // Lookup by name gives null for a missing property, which the check below turns into
            // an exception.
            result.Add(intervalDescriptors[EntityAttributes.Interval_IntervalDaysRangeId]);
            result.Add(intervalDescriptors[EntityAttributes.Interval_StartTime]);
            result.Add(intervalDescriptors[EntityAttributes.Interval_EndTime]);

            if (result.Contains(null))
            {
                throw new InvalidOperationException("Interval does not have properties required for IntervalToTimerRelationList");
            }

            // add a descriptor allowing to display the Interval's position (in Intervals list)
            result.Add(new IntervalPositionPropertyDescriptor(_intervals));

            // add descriptor that allow to make a decission about making an Interval 'available for guest timer'
            var guestAvailableIntervals = _intervals.OrderBy(i => i.IntervalId).Take(_versionStrategy.GuestTimerPeriodsCount);
            // Guest availability goes to the first GuestTimerPeriodsCount intervals by ascending
            // IntervalId, not by list order. With ids 5, 2, 8 and a count of 2, intervals 2 and 5
            // qualify. The query is lazy and is re-run against the private _intervals copy on each
            // read.
            _isGuestTimerAvailable = new IsIntervalGuestAvailablePropertyDescriptor(guestAvailableIntervals);
            result.Add(_isGuestTimerAvailable);

            if (_versionStrategy.CurrentVersion == AppVersion.v2011)
            {
                // A light may use the first half of _intervals in list order and B light the rest.
                // With integer halving, a UserIntervalCount of 7 gives A the first 3 and B
                // everything after. Both predicates read the version strategy anew on every call.
                _isTimerALightAvailable = new IsTimerAvailablePropertyDescriptor("IsTimerALightAvailable", 
                                                        interval => _intervals.Take(_versionStrategy.UserIntervalCount/2).Contains(interval));
                result.Add(_isTimerALightAvailable);

                _isTimerBLightAvailable = new IsTimerAvailablePropertyDescriptor("IsTimerBLightAvailable",
                                                        interval => _intervals.Skip(_versionStrategy.UserIntervalCount/2).Contains(interval));
                result.Add(_isTimerBLightAvailable);
            }

            // Show Guest timer in the first place of the Timers columns' enumeration
            if (_guestTimer != null)
            {
                // The guest column is added before any timer column so it comes first in the grid.
                // It takes no number from _timersNameIds.
                result.Add(new TimerRelationPropertyDescriptor("GuestTimer", _guestTimer)
                    {
                        TimerType = TimerRelationPropertyDescriptor.TimerCreationType.GuestTimer,
                        IsGuestTimerAvailable = _isGuestTimerAvailable,
                    });
            }

            // add properties describing relation between Intervals and each Timer
            foreach (var timer in _timers)
            {
                // Timers are added in _timers order, so in v2011 the first two ALROLIO timers in
                // that order receive the A and B roles.
                AddTimerDescriptor(result, timer);
            }

            return result;
        }
    }
}
