// ILOG Gantt stand-in (ILOG.Views.Gantt): activities, their collections, change events and time
// intervals.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ILOG.Views.Gantt
{
    public struct DateTimeInterval
    {
        public DateTimeInterval(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public TimeSpan Duration
        {
            get { return End - Start; }
        }
    }

    public class TimeRangeChangeEventArgs : CancelEventArgs
    {
        public TimeRangeChangeEventArgs(DateTimeInterval interval)
        {
            Interval = interval;
        }

        public DateTimeInterval Interval { get; private set; }
    }

    public delegate void TimeRangeChangeEventHandler(object sender, TimeRangeChangeEventArgs e);

    public interface ITimeRange
    {
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        DateTimeInterval TimeInterval { get; set; }
        event TimeRangeChangeEventHandler TimeRangeChanged;
        event TimeRangeChangeEventHandler TimeRangeChanging;
    }

    public interface IActivity
    {
        string ID { get; }
        string Name { get; set; }
        IActivity Parent { get; }
        IActivityCollection ChildActivities { get; }
        bool IsSummary { get; }
        float WorkComplete { get; set; }
        bool Adjusting { get; set; }
    }

    public interface IActivityCollection : IList<IActivity>
    {
    }

    /// <summary>The children of an activity (or a model's root activities); an activity put in it gets its parent.</summary>
    public class ActivityCollection : Collection<IActivity>, IActivityCollection
    {
        private readonly IActivity m_owner;

        public ActivityCollection(IActivity owner)
        {
            m_owner = owner;
        }

        protected override void InsertItem(int index, IActivity item)
        {
            base.InsertItem(index, item);
            var activity = item as Data.BaseActivity;
            if (activity != null)
                activity.SetParent(m_owner);
        }

        protected override void SetItem(int index, IActivity item)
        {
            base.SetItem(index, item);
            var activity = item as Data.BaseActivity;
            if (activity != null)
                activity.SetParent(m_owner);
        }
    }

    public enum ActivitiesAction
    {
        Add,
        Remove,
        PropertyValueChange,
        Reset,
    }

    public class ActivitiesChangeEventArgs : CancelEventArgs
    {
        public ActivitiesChangeEventArgs(ActivitiesAction action, IActivity activity)
        {
            Action = action;
            Activity = activity;
        }

        /// <summary>A change of one property of the activity, from oldValue to value.</summary>
        public ActivitiesChangeEventArgs(IActivity activity, string property, object value, object oldValue)
            : this(ActivitiesAction.PropertyValueChange, activity)
        {
            Property = property;
            Value = value;
            OldValue = oldValue;
        }

        public ActivitiesAction Action { get; private set; }

        public IActivity Activity { get; private set; }

        public string Property { get; private set; }

        public object Value { get; set; }

        public object OldValue { get; private set; }
    }

    public delegate void ActivitiesChangeEventHandler(object sender, ActivitiesChangeEventArgs e);
}
