// ILOG Gantt stand-in (ILOG.Views.Gantt.Data): the base activity and Gantt model a program derives its own
// from. An activity's changes go through OnActivityChanging (a handler may cancel) and OnActivityChanged,
// which the model passes on to its listeners.
using System;

namespace ILOG.Views.Gantt.Data
{
    public abstract class BaseActivity : IActivity
    {
        private IActivity m_parent;
        private readonly ActivityCollection m_children;
        private bool m_adjusting;

        protected BaseActivity(BaseGanttModel model)
        {
            GanttModel = model;
            m_children = new ActivityCollection(this);
        }

        public BaseGanttModel GanttModel { get; private set; }

        public IActivity Parent
        {
            get { return m_parent; }
        }

        internal void SetParent(IActivity parent)
        {
            m_parent = parent;
        }

        public IActivityCollection ChildActivities
        {
            get { return m_children; }
        }

        public string ID
        {
            get { return GetID(); }
        }

        public string Name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public string Info
        {
            get { return GetInfo(); }
            set { SetInfo(value); }
        }

        public bool IsMilestone
        {
            get { return GetMilestone(); }
            set { SetMilestone(value); }
        }

        public DateTimeInterval TimeInterval
        {
            get { return GetTimeInterval(); }
            set { SetTimeInterval(value); }
        }

        public float WorkComplete
        {
            get { return GetWorkComplete(); }
            set { SetWorkComplete(value); }
        }

        public bool AllowSummary
        {
            get { return GetAllowSummary(); }
            set { SetAllowSummary(value); }
        }

        /// <summary>An activity with children that allows being a summary.</summary>
        public bool IsSummary
        {
            get { return m_children.Count > 0 && GetAllowSummary(); }
        }

        /// <summary>True while the user drags the activity's bar (its changes are not final yet).</summary>
        public bool Adjusting
        {
            get { return m_adjusting; }
            set
            {
                var e = new ActivitiesChangeEventArgs(this, "Adjusting", value, m_adjusting);
                OnActivityChanging(e);
                if (e.Cancel)
                    return;
                m_adjusting = value;
                OnActivityChanged(e);
            }
        }

        protected virtual void OnActivityChanging(ActivitiesChangeEventArgs e)
        {
            GanttModel?.RaiseActivitiesChanging(e);
        }

        protected virtual void OnActivityChanged(ActivitiesChangeEventArgs e)
        {
            GanttModel?.RaiseActivitiesChanged(e);
        }

        protected abstract bool AutoComputeSummary { get; }
        protected abstract bool GetAllowSummary();
        protected abstract void SetAllowSummary(bool allowSummary);
        protected abstract object GetCustomProperty(string name);
        protected abstract void SetCustomProperty(string name, object value);
        protected abstract string GetID();
        protected abstract void SetID(string id);
        protected abstract string GetInfo();
        protected abstract void SetInfo(string info);
        protected abstract bool GetMilestone();
        protected abstract void SetMilestone(bool milestone);
        protected abstract string GetName();
        protected abstract void SetName(string name);
        protected abstract DateTimeInterval GetTimeInterval();
        protected abstract void SetTimeInterval(DateTimeInterval interval);
        protected abstract float GetWorkComplete();
        protected abstract void SetWorkComplete(float workComplete);
    }

    public class BaseGanttModel : IDisposable
    {
        private readonly ActivityCollection m_activities = new ActivityCollection(null);

        /// <summary>The root activities.</summary>
        public IActivityCollection Activities
        {
            get { return m_activities; }
        }

        public event ActivitiesChangeEventHandler ActivitiesChanging;

        public event ActivitiesChangeEventHandler ActivitiesChanged;

        protected internal void RaiseActivitiesChanging(ActivitiesChangeEventArgs e)
        {
            ActivitiesChanging?.Invoke(this, e);
        }

        protected internal void RaiseActivitiesChanged(ActivitiesChangeEventArgs e)
        {
            ActivitiesChanged?.Invoke(this, e);
        }

        public virtual void Dispose()
        {
        }
    }
}
