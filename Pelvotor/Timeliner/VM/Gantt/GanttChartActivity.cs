/*
 * Adapts one scheduled task from the document's timeliner to an activity in a Gantt chart, and
 * exposes the task's dates, costs, flags, attachments and progress as properties the chart can
 * read and write. The task is never held directly: it is found again on each access by walking a
 * stack of collection indices from the root, and a shared placeholder task stands in once the
 * activity is marked invalid. Every write follows the same path: a changing notification that may
 * cancel, BeginEdit, a change made to a childless copy of the task, a changed notification, and
 * EndEdit. The outermost EndEdit hands that copy to the timeliner, recalculates summary dates and
 * costs, and commits the document transaction. The nesting counter, the open transaction and the
 * copy are shared by all edits on one instance, and while the chart reports Adjusting the commit
 * waits until Adjusting turns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;

using ILOG.Views.Gantt;
using ILOG.Views.Gantt.Data;



namespace Autodesk.Pelvotor.Timeliner.VM.Gantt
{
    class GanttChartActivity : BaseActivity
    {
        #region PUBLIC-CONSTRUCTORS

        /// <summary>
        /// Passes the model to the base activity and sets no task state; the task is located later
        /// through IndexPath.
        /// </summary>
        public GanttChartActivity(BaseGanttModel model)
            : base(model)
        {
        }

        #endregion

        #region PUBLIC-METHODS

        /// <summary>
        /// Marks this activity and its whole subtree invalid, depth first. Afterwards APITask
        /// returns null, CollectionIndex returns -1 and InternalTask falls back to the shared
        /// placeholder unless an edit copy is still held. Each child is cast to GanttChartActivity,
        /// so a child of any other type throws InvalidCastException.
        /// </summary>
        public void MakeNoLongerValid()
        {
            m_not_valid = true;

            foreach (IActivity act in this.ChildActivities)
            {
                ((GanttChartActivity)act).MakeNoLongerValid();
            }
        }

        #endregion

        #region PRIVATE-METHODS

        /// <summary>
        /// Orders two selections with nulls first: both null gives 0, only the left null gives -1,
        /// and only the right null gives 1. Equal selections give 0, and any other pair is ordered
        /// by its DisplayString, so two different selections with the same text also compare as 0.
        /// </summary>
        private static int CompareTLSelections(TimelinerSelection real_x, TimelinerSelection real_y)
        {
            int ret = -1;

            if (real_x == null && real_y == null)
            {
                ret = 0;
            }
            else if (real_x == null)
            {
                ret = -1;
            }
            else if (real_y == null)
            {
                ret = 1;
            }
            else
            {
                if (real_x.Equals(real_y))
                {
                    ret = 0;
                }
                else
                {
                    String text_x = real_x.DisplayString;
                    String text_y = real_y.DisplayString;

                    ret = text_x.CompareTo(text_y);
                }
            }

            return ret;
        }

        /// <summary>
        /// When the parent is one of these activities, its ToString runs recursively, so the text
        /// nests the whole ancestor chain up to the top-level activity, which reports "None".
        /// </summary>
        public override String ToString()
        {
            return String.Format("GanttChartActivity ID {0}, Parent {1}, Index {2}",
                ID, Parent != null ? Parent.ToString() : "None", CollectionIndex.ToString());
        }

        /// <summary>
        /// Builds the transaction name for an edit. The internal property name is mapped back
        /// through the model's PropertyReverseMappingDict, the user-facing name is read from that
        /// key's NameFileDescriptionAttribute, and it is formatted into the localized string for
        /// the key "COLUMN_EDIT{0}". A name missing from the dictionary makes the indexer throw
        /// KeyNotFoundException, so every property passed here needs an entry.
        /// </summary>
        private String GetPropertyEditString(String prop)
        {
            String user_prop_name = NameFileDescriptionAttribute.FetchFrom(((GanttChartModel)GanttModel).PropertyReverseMappingDict[prop]);
            return String.Format(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("COLUMN_EDIT{0}"), user_prop_name);
        }

        /// <summary>
        /// Raises a property-value change with no new value so the chart redraws this row. It calls
        /// base.OnActivityChanging directly, which skips this class's override and so skips its
        /// rule that cancels unchanged values. No edit or transaction is opened.
        /// </summary>
        public void Refresh()
        {
            ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(ActivitiesAction.PropertyValueChange, this);
            base.OnActivityChanging(e);
            if (e.Cancel)
            {
                return;
            }
            OnActivityChanged(e);
        }

        /// <summary>
        /// Starts one nesting level of an edit. Only the outermost call, when the counter is 0,
        /// opens a document transaction and takes a childless copy of the live task; every later
        /// read and write through InternalTask then goes to that copy until EndEdit releases it.
        /// </summary>
        private void BeginEdit(EditType type, String transaction_name)
        {
            bool automatically_suppress = false;

            if (m_suppress_updates == 0)
            {
                m_current_transaction = Application.MainDocument.BeginTransaction(transaction_name);
                m_editing_task = InternalTask.CreateCopyWithoutChildren();

                // If the chart is Adjusting when the outermost edit starts, an extra level is
                // added after the normal one. Example: the counter goes 0→2, the matching EndEdit
                // brings it back to 1 and commits nothing, and the last level is released by
                // OnActivityChanged once Adjusting turns false.
                if (Adjusting)
                {
                    automatically_suppress = true;
                }
            }

            BeginEditNoUpdate(type);

            if (automatically_suppress)
            {
                ++m_suppress_updates;
            }
        }

        /// <summary>
        /// Closes one nesting level. Only when the counter reaches 0 while the chart is not
        /// Adjusting does it hand the edited copy to the timeliner, recalculate the summary and
        /// commit.
        /// </summary>
        private void EndEdit()
        {
            EndEditNoUpdate();

            if (m_suppress_updates == 0)
            {
                if (!Adjusting)
                {
                    TimelinerTask old_task = m_editing_task;
                    // The copy is released before Parent is read, so InternalTask now resolves to
                    // the live document task, and the parent and index describe the task's real
                    // place in the tree.
                    m_editing_task = null;

                    GroupItem parent = InternalTask.Parent;
                    int index = CollectionIndex;

                    GanttChartModel model = (GanttChartModel)GanttModel;
                    // The edited copy is passed as the third argument. The task is then read again
                    // from parent.Children[index] rather than reused, so the summary
                    // recalculations run on whatever object now sits at that position.
                    model.DocTimeliner.TaskEdit(parent, index, old_task);

                    TimelinerTask new_task = (TimelinerTask)parent.Children[index];

                    model.DocTimeliner.TaskSummaryRecalculateDates(new_task);
                    model.DocTimeliner.TaskSummaryRecalculateCosts(new_task);

                    // The transaction is committed only after the summary recalculations, so the
                    // edit and its summary updates are committed together.
                    m_current_transaction.Commit();
                    m_current_transaction.Dispose();
                    m_current_transaction = null;
                }
            }
        }

        /// <summary>
        /// Tracks nesting depth and edit type. eNONE is rejected, the first level records the type,
        /// and a nested level of a different type throws before the counter changes. Example: a
        /// name edit (eMISC) made while a drag of planned dates (ePLANNED) still holds its extra
        /// level throws.
        /// </summary>
        private void BeginEditNoUpdate(EditType type)
        {
            if (type == EditType.eNONE)
            {
                throw new ArgumentException("Should never be editing nothing...", "type");
            }

            if (m_suppress_updates == 0)
            {
                m_current_edit = type;
            }
            else if (m_current_edit != type)
            {
                throw new ArgumentException("Change of edit type halfway through edit", "type");
            }

            ++m_suppress_updates;
        }

        /// <summary>
        /// No check stops the counter from going below zero, so each call must pair with an earlier
        /// BeginEditNoUpdate. eNONE is restored only when the outermost level closes.
        /// </summary>
        private void EndEditNoUpdate()
        {
            --m_suppress_updates;

            if (m_suppress_updates == 0)
            {
                m_current_edit = EditType.eNONE;
            }
        }

        #endregion

        #region PUBLIC-PROPERTIES

        /// <summary>
        /// Always the live document task found by IndexPath, never the in-progress copy, and null
        /// after MakeNoLongerValid.
        /// </summary>
        public TimelinerTask Task
        {
            get { return APITask; }
        }

        /// <summary>
        /// Picks the task that every property reads and writes. The edit copy comes first while an
        /// edit is open, so reads inside an edit see uncommitted values; otherwise the live task is
        /// used, or the shared placeholder once the activity is invalid.
        /// </summary>
        private TimelinerTask InternalTask
        {
            get
            {
                return AbortOnException.CallFunc<TimelinerTask>(delegate () { return (m_editing_task != null) ? m_editing_task : (m_not_valid != true ? APITask : FakeTLTask); });
            }
        }

        /// <summary>
        /// Resolves the task afresh on every access from the current IndexPath, so the result
        /// follows this activity's present position. Each call walks every ancestor.
        /// </summary>
        private TimelinerTask APITask
        {
            get
            {
                return AbortOnException.CallFunc<TimelinerTask>(delegate ()
                {
                    if (m_not_valid)
                    {
                        return null;
                    }
                    return ((GanttChartModel)GanttModel).DocTimeliner.TaskResolveIndexPath(IndexPath);
                });
            }
        }

        /// <summary>
        /// Created lazily with the name "FAKE" and held in a static field, so one instance is
        /// shared by every invalid activity, and anything written to it is seen by all of them.
        /// </summary>
        private static TimelinerTask FakeTLTask
        {
            get
            {
                if (m_fake_tl_task == null)
                {
                    m_fake_tl_task = new TimelinerTask();
                    m_fake_tl_task.DisplayName = "FAKE";
                }

                return m_fake_tl_task;
            }
        }

        /// <summary>
        /// Pushes this activity's index first and each ancestor's after it, so the top-level index
        /// ends on top and popping yields the path from the root down. Example: an activity at
        /// index 2 under a parent at 0 under a top-level task at 3 pushes 2, 0, 3 and pops 3, 0, 2.
        /// </summary>
        public Stack<int> IndexPath
        {
            get
            {
                Stack<int> path = new Stack<int>();

                MakePathToTask(GanttModel.Activities, this, ref path);

                return path;
            }
        }

        /// <summary>
        /// Recurses up through Parent until it reaches an activity with none. Every ancestor must
        /// be a GanttChartActivity for the cast to hold.
        /// </summary>
        private static void MakePathToTask(IActivityCollection top_collection, GanttChartActivity activity, ref Stack<int> path)
        {
            int index = -1;
            index = activity.CollectionIndex;
            path.Push(index);

            if (activity.Parent != null)
            {
                MakePathToTask(top_collection, (GanttChartActivity)activity.Parent, ref path);
            }
        }

        /// <summary>
        /// Returns zero when either end is the invalid-date sentinel, so undated tasks have no
        /// length. Otherwise the result is End minus Start, which is negative when the end comes
        /// before the start. Example: 08:00 to 17:00 on the same day gives 9 hours.
        /// </summary>
        public TimeSpan ActualDuration
        {
            get
            {
                return AbortOnException.CallFunc<TimeSpan>(delegate ()
                {
                    if (ActualStart == GanttChartModel.m_date_invalid_gantt ||
                        ActualEnd == GanttChartModel.m_date_invalid_gantt)
                    {
                        return TimeSpan.Zero;
                    }

                    return ActualEnd - ActualStart;
                });
            }
        }

        public DateTime ActualStart
        {
            get
            {
                // A null actual start is reported to the chart as the model's invalid-date
                // sentinel.
                return AbortOnException.CallFunc<DateTime>(delegate () { return ToGanttDate(InternalTask.ActualStartDate); });
            }

            set
            {
                AbortOnException.CallAction<DateTime>(delegate (DateTime v)
                {
                    // The event carries the new and the current value, so OnActivityChanging can
                    // cancel an unchanged value or a summary task before any transaction is
                    // opened.
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                       PropertyUtils.GetName(() => ActualStart), v, ActualStart);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eACTUAL, GetPropertyEditString(PropertyUtils.GetName(() => ActualStart)));
                    try
                    {
                        DateTime? new_val = FromGanttDate((DateTime)e.Value);

                        // While the bar is being dragged, a zero-length task keeps its end with
                        // its start, so the milestone moves instead of stretching. Example: start
                        // and end both 10:00, dragged to 12:00, both become 12:00. Two null dates
                        // also compare equal, so both are set.
                        if (Adjusting)
                        {
                            if (InternalTask.ActualStartDate == InternalTask.ActualEndDate)
                            {
                                InternalTask.ActualEndDate = new_val;
                            }
                        }

                        InternalTask.ActualStartDate = new_val;

                        // When time of day is turned off and the task has no data source and no
                        // synchronization id, a value typed outside a drag keeps its calendar day
                        // and has its time set to the start of working hours. Example: 14:37 with
                        // WorkingHoursStart 8 becomes 08:00 on the same day.
                        if (!Options.EnableTime
                            && String.IsNullOrEmpty(m_editing_task.DataSourceName)
                            && String.IsNullOrEmpty(m_editing_task.SynchronizationId)
                            && !Adjusting)
                        {
                            if (InternalTask.ActualStartDate != null)
                            {
                                InternalTask.ActualStartDate = InternalTask.ActualStartDate.Value.Date.AddHours(Options.WorkingHoursStart);
                            }
                        }

                        // Listeners are notified inside the edit, before EndEdit commits, so they
                        // see the change before the transaction closes.
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        // The finally block closes the nesting level even if a write throws, which
                        // keeps the counter paired with BeginEdit.
                        EndEdit();
                    }
                }, value);
            }
        }

        public DateTime ActualEnd
        {
            get
            {
                // A null actual end is reported to the chart as the invalid-date sentinel.
                return AbortOnException.CallFunc<DateTime>(delegate () { return ToGanttDate(InternalTask.ActualEndDate); });
            }

            set
            {
                // Follows the same path as ActualStart, except that no milestone coupling is
                // applied, because only the start drags the end along.
                AbortOnException.CallAction<DateTime>(delegate (DateTime v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => ActualEnd), v, ActualEnd);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eACTUAL, GetPropertyEditString(PropertyUtils.GetName(() => ActualEnd)));
                    try
                    {
                        InternalTask.ActualEndDate = FromGanttDate((DateTime)e.Value);

                        // Outside a drag, with time off and no external source, the end snaps to
                        // the end of working hours on its own day. Example: 09:15 with
                        // WorkingHoursEnd 17 becomes 17:00.
                        if (!Options.EnableTime
                            && String.IsNullOrEmpty(m_editing_task.DataSourceName)
                            && String.IsNullOrEmpty(m_editing_task.SynchronizationId)
                            && !Adjusting)
                        {
                            if (InternalTask.ActualEndDate != null)
                            {
                                InternalTask.ActualEndDate = InternalTask.ActualEndDate.Value.Date.AddHours(Options.WorkingHoursEnd);
                            }
                        }

                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Same rule as ActualDuration for the planned dates: zero if either end is the sentinel,
        /// otherwise End minus Start.
        /// </summary>
        public TimeSpan PlannedDuration
        {
            get
            {
                return AbortOnException.CallFunc<TimeSpan>(delegate ()
                {
                    if (PlannedStart == GanttChartModel.m_date_invalid_gantt ||
                        PlannedEnd == GanttChartModel.m_date_invalid_gantt)
                    {
                        return TimeSpan.Zero;
                    }

                    return PlannedEnd - PlannedStart;
                });
            }
        }

        public DateTime PlannedStart
        {
            get
            {
                return AbortOnException.CallFunc<DateTime>(delegate () { return ToGanttDate(InternalTask.PlannedStartDate); });
            }

            set
            {
                // Planned counterpart of the ActualStart setter. It uses edit type ePLANNED, so it
                // cannot nest inside an actual-date or miscellaneous edit that is still open.
                AbortOnException.CallAction<DateTime>(delegate (DateTime v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                      PropertyUtils.GetName(() => PlannedStart), v, PlannedStart);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.ePLANNED, GetPropertyEditString(PropertyUtils.GetName(() => PlannedStart)));
                    try
                    {
                        DateTime? new_val = FromGanttDate((DateTime)e.Value);

                        // As for actual dates, a zero-length planned task dragged during Adjusting
                        // moves its end with its start.
                        if (Adjusting)
                        {
                            if (InternalTask.PlannedStartDate == InternalTask.PlannedEndDate)
                            {
                                InternalTask.PlannedEndDate = new_val;
                            }
                        }

                        InternalTask.PlannedStartDate = new_val;

                        // Outside a drag, the planned start is snapped to WorkingHoursStart on its
                        // own day unless time is enabled or the task comes from a data source or
                        // synchronization.
                        if (!Options.EnableTime
                            && String.IsNullOrEmpty(m_editing_task.DataSourceName)
                            && String.IsNullOrEmpty(m_editing_task.SynchronizationId)
                            && !Adjusting)
                        {
                            if (InternalTask.PlannedStartDate != null)
                            {
                                InternalTask.PlannedStartDate = InternalTask.PlannedStartDate.Value.Date.AddHours(Options.WorkingHoursStart);
                            }
                        }

                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        public DateTime PlannedEnd
        {
            get
            {
                return AbortOnException.CallFunc<DateTime>(delegate () { return ToGanttDate(InternalTask.PlannedEndDate); });
            }

            set
            {
                AbortOnException.CallAction<DateTime>(delegate (DateTime v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                       PropertyUtils.GetName(() => PlannedEnd), v, PlannedEnd);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.ePLANNED, GetPropertyEditString(PropertyUtils.GetName(() => PlannedEnd)));
                    try
                    {
                        // An incoming sentinel date becomes null before it is stored.
                        InternalTask.PlannedEndDate = FromGanttDate((DateTime)e.Value);

                        // Outside a drag, the planned end is snapped to WorkingHoursEnd on its own
                        // day under the same conditions as the start.
                        if (!Options.EnableTime
                            && String.IsNullOrEmpty(m_editing_task.DataSourceName)
                            && String.IsNullOrEmpty(m_editing_task.SynchronizationId)
                            && !Adjusting)
                        {
                            if (InternalTask.PlannedEndDate != null)
                            {
                                InternalTask.PlannedEndDate = InternalTask.PlannedEndDate.Value.Date.AddHours(Options.WorkingHoursEnd);
                            }
                        }

                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Places the progress marker at start plus duration times the WorkComplete fraction.
        /// Example: start 08:00, 8 hours long, 25% complete gives 10:00. With undated ends the
        /// duration is zero, so the result is the start itself.
        /// </summary>
        public DateTime ActualWorkComplete
        {
            get
            {
                return AbortOnException.CallFunc<DateTime>(delegate ()
                {
                    DateTime date = ActualStart;
                    return date.AddTicks((long)(ActualDuration.Ticks * WorkComplete));
                });
            }

            // Inverts the getter: the fraction is the offset of the new time from the start
            // divided by the duration, computed in float. Example: start 08:00, 8 hours, dropped
            // at 14:00 gives 0.75, which is stored as 75 percent. This setter opens no edit
            // itself; SetWorkComplete does that with edit type eMISC.
            set
            {
                AbortOnException.CallAction<DateTime>(delegate (DateTime v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => ActualWorkComplete), v, ActualWorkComplete);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    float ts1 = ((DateTime)e.Value - ActualStart).Ticks;
                    float ts2 = ActualDuration.Ticks;
                    float wc = ts1 / ts2;
                    SetWorkComplete(wc);
                    OnActivityChanged(e);
                }, value);
            }
        }

        /// <summary>
        /// Same marker calculation as ActualWorkComplete, but along the planned start and duration.
        /// </summary>
        public DateTime PlannedWorkComplete
        {
            get
            {
                return AbortOnException.CallFunc<DateTime>(delegate ()
                {
                    DateTime date = PlannedStart;
                    return date.AddTicks((long)(PlannedDuration.Ticks * WorkComplete));
                });
            }

            set
            {
                AbortOnException.CallAction<DateTime>(delegate (DateTime v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => PlannedWorkComplete), v, PlannedWorkComplete);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    // Same inversion as the actual setter, measured from the planned start over
                    // the planned duration.
                    float ts1 = ((DateTime)e.Value - PlannedStart).Ticks;
                    float ts2 = PlannedDuration.Ticks;
                    float wc = ts1 / ts2;
                    SetWorkComplete(wc);
                    OnActivityChanged(e);
                }, value);
            }
        }

        /// <summary>
        /// The name shown for the task is the task's DisplayName.
        /// </summary>
        public String TaskName
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.DisplayName; });
            }

            // A miscellaneous edit. Setting the same name again is cancelled by OnActivityChanging
            // before any transaction is opened.
            set
            {
                AbortOnException.CallAction<String>(delegate (String v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => TaskName), v, TaskName);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => TaskName)));
                    try
                    {
                        InternalTask.DisplayName = (String)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Reads and writes the task's IsEnabled flag, which CheckActiveSimulationState uses to
        /// work out the simulation state down the hierarchy.
        /// </summary>
        public Boolean IsActive
        {
            get
            {
                return AbortOnException.CallFunc<Boolean>(delegate () { return InternalTask.IsEnabled; });
            }

            set
            {
                AbortOnException.CallAction<Boolean>(delegate (Boolean v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                         PropertyUtils.GetName(() => IsActive), v, IsActive);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => IsActive)));
                    try
                    {
                        InternalTask.IsEnabled = (Boolean)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        public Boolean ActualEnabled
        {
            get
            {
                return AbortOnException.CallFunc<Boolean>(delegate () { return InternalTask.IsActualEnabled; });
            }

            set
            {
                AbortOnException.CallAction<Boolean>(delegate (Boolean v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                         PropertyUtils.GetName(() => ActualEnabled), v, ActualEnabled);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    // The transaction name comes from the fixed "MENU_DATES_ACTUAL" resource
                    // instead of GetPropertyEditString, so this property needs no entry in the
                    // reverse mapping.
                    BeginEdit(EditType.eMISC, TimelinerDockPanePlugin.MyPlugin.GetStringSafe("MENU_DATES_ACTUAL"));
                    try
                    {
                        InternalTask.IsActualEnabled = (Boolean)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        public Boolean PlannedEnabled
        {
            get
            {
                return AbortOnException.CallFunc<Boolean>(delegate () { return InternalTask.IsPlannedEnabled; });
            }

            set
            {
                AbortOnException.CallAction<Boolean>(delegate (Boolean v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => PlannedEnabled), v, PlannedEnabled);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    // Uses the fixed "MENU_DATES_PLANNED" resource for the transaction name, as
                    // ActualEnabled does with its own resource.
                    BeginEdit(EditType.eMISC, TimelinerDockPanePlugin.MyPlugin.GetStringSafe("MENU_DATES_PLANNED"));
                    try
                    {
                        InternalTask.IsPlannedEnabled = (Boolean)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Exposes the task's simulation task type name as a plain string.
        /// </summary>
        public String TaskType
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.SimulationTaskTypeName; });
            }

            set
            {
                AbortOnException.CallAction<String>(delegate (String v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => TaskType), v, TaskType);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => TaskType)));
                    try
                    {
                        InternalTask.SimulationTaskTypeName = (String)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Reads and writes the saved reference stored in the task's AnimationPath.
        /// </summary>
        public SavedItemReference Animation
        {
            get
            {
                return AbortOnException.CallFunc<SavedItemReference>(delegate () { return InternalTask.AnimationPath; });
            }

            set
            {
                AbortOnException.CallAction<SavedItemReference>(delegate (SavedItemReference v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                     PropertyUtils.GetName(() => Animation), v, Animation);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Animation)));
                    try
                    {
                        InternalTask.AnimationPath = (SavedItemReference)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Reads and writes the saved reference stored in the task's ScriptPath.
        /// </summary>
        public SavedItemReference Script
        {
            get
            {
                return AbortOnException.CallFunc<SavedItemReference>(delegate () { return InternalTask.ScriptPath; });
            }

            set
            {
                AbortOnException.CallAction<SavedItemReference>(delegate (SavedItemReference v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                         PropertyUtils.GetName(() => Script), v, Script);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Script)));
                    try
                    {
                        InternalTask.ScriptPath = (SavedItemReference)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Reads and writes the task's AnimationBehavior value.
        /// </summary>
        public AnimationBehavior AnimBehaviour
        {
            get
            {
                return AbortOnException.CallFunc<AnimationBehavior>(delegate () { return InternalTask.AnimationBehavior; });
            }

            set
            {
                AbortOnException.CallAction<AnimationBehavior>(delegate (AnimationBehavior v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                         PropertyUtils.GetName(() => AnimBehaviour), v, AnimBehaviour);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => AnimBehaviour)));
                    try
                    {
                        InternalTask.AnimationBehavior = (AnimationBehavior)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Returns -1 once the activity is invalid; otherwise it returns the index last stored
        /// through the setter. IndexPath and APITask rely on that stored value, so it must be
        /// updated whenever the activity moves within its collection.
        /// </summary>
        public int CollectionIndex
        {
            get
            {
                if (m_not_valid)
                {
                    return -1;
                }

                GetDebugIndex(GanttModel.Activities, this);
                return m_index;
            }
            set
            {
                if (value != m_index)
                {
                    m_index = value;
                }
            }
        }

        /// <summary>
        /// Returns the Selection object of whichever task InternalTask resolves to, so during an
        /// edit this is the copy's selection.
        /// </summary>
        public TimelinerSelection Attached { get { return InternalTask.Selection; } }

        /// <summary>
        /// Each SetAttached overload follows the same path: it copies the source into the task's
        /// existing Selection with CopyFrom instead of replacing the object, all inside one
        /// miscellaneous edit.
        /// </summary>
        public void SetAttached(IEnumerable<ModelItem> from)
        {
            AbortOnException.CallAction<IEnumerable<ModelItem>>(delegate (IEnumerable<ModelItem> v)
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                   PropertyUtils.GetName(() => Attached), v, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.CopyFrom((IEnumerable<ModelItem>)e.Value);
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            }, from);
        }
        /// <summary>
        /// Same path as the other overloads, with a model item collection as the source.
        /// </summary>
        public void SetAttached(ModelItemCollection from)
        {
            AbortOnException.CallAction<ModelItemCollection>(delegate (ModelItemCollection v)
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                  PropertyUtils.GetName(() => Attached), v, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.CopyFrom((ModelItemCollection)e.Value);
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            }, from);
        }
        /// <summary>
        /// Same path, with a search as the source copied into the task's selection.
        /// </summary>
        public void SetAttached(Search from)
        {
            AbortOnException.CallAction<Search>(delegate (Search v)
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                    PropertyUtils.GetName(() => Attached), v, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.CopyFrom((Search)e.Value);
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            }, from);
        }
        /// <summary>
        /// Same path, with a selection as the source.
        /// </summary>
        public void SetAttached(Selection from)
        {
            AbortOnException.CallAction<Selection>(delegate (Selection v)
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                   PropertyUtils.GetName(() => Attached), v, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.CopyFrom((Selection)e.Value);
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            }, from);
        }
        /// <summary>
        /// Same path, with a collection of selection sources as the source.
        /// </summary>
        public void SetAttached(SelectionSourceCollection from)
        {
            AbortOnException.CallAction<SelectionSourceCollection>(delegate (SelectionSourceCollection v)
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                   PropertyUtils.GetName(() => Attached), v, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.CopyFrom((SelectionSourceCollection)e.Value);
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            }, from);
        }
        /// <summary>
        /// Same path, with another timeliner selection as the source. Equals is called on the new
        /// value against the current selection, so an equal selection cancels the edit.
        /// </summary>
        public void SetAttached(TimelinerSelection from)
        {
            AbortOnException.CallAction<TimelinerSelection>(delegate (TimelinerSelection v)
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                   PropertyUtils.GetName(() => Attached), v, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.CopyFrom((TimelinerSelection)e.Value);
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            }, from);
        }
        /// <summary>
        /// Sends null as the new value. With a non-null current selection the equality rule does
        /// not cancel; if Attached is already null, both values are null and the edit is cancelled.
        /// </summary>
        public void ClearAttached()
        {
            AbortOnException.CallAction(delegate ()
            {
                ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                   PropertyUtils.GetName(() => Attached), null, Attached);
                OnActivityChanging(e);
                if (e.Cancel)
                {
                    return;
                }
                BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => Attached)));
                try
                {
                    InternalTask.Selection.Clear();
                    OnActivityChanged(e);
                }
                finally
                {
                    EndEdit();
                }
            });
        }

        /// <summary>
        /// This getter and the other cost getters read the task directly without the
        /// AbortOnException wrapper. Writes to any cost on a summary task are cancelled in
        /// OnActivityChanging.
        /// </summary>
        public double? MaterialCost
        {
            get
            {
                return InternalTask.MaterialCost;
            }

            set
            {
                AbortOnException.CallAction<double?>(delegate (double? v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                        PropertyUtils.GetName(() => MaterialCost), v, MaterialCost);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => MaterialCost)));
                    try
                    {
                        InternalTask.MaterialCost = (double?)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Same write path as MaterialCost, for the equipment cost.
        /// </summary>
        public double? EquipmentCost
        {
            get
            {
                return InternalTask.EquipmentCost;
            }

            set
            {
                AbortOnException.CallAction<double?>(delegate (double? v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                       PropertyUtils.GetName(() => EquipmentCost), v, EquipmentCost);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => EquipmentCost)));
                    try
                    {
                        InternalTask.EquipmentCost = (double?)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Same write path as MaterialCost, for the labor cost.
        /// </summary>
        public double? LaborCost
        {
            get
            {
                return InternalTask.LaborCost;
            }

            set
            {
                AbortOnException.CallAction<double?>(delegate (double? v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                       PropertyUtils.GetName(() => LaborCost), v, LaborCost);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => LaborCost)));
                    try
                    {
                        InternalTask.LaborCost = (double?)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Same write path as MaterialCost, for the subcontractor cost.
        /// </summary>
        public double? SubcontractorCost
        {
            get
            {
                return InternalTask.SubcontractorCost;
            }

            set
            {
                AbortOnException.CallAction<double?>(delegate (double? v)
                {
                    ActivitiesChangeEventArgs e = new ActivitiesChangeEventArgs(this,
                       PropertyUtils.GetName(() => SubcontractorCost), v, SubcontractorCost);
                    OnActivityChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => SubcontractorCost)));
                    try
                    {
                        InternalTask.SubcontractorCost = (double?)e.Value;
                        OnActivityChanged(e);
                    }
                    finally
                    {
                        EndEdit();
                    }
                }, value);
            }
        }

        /// <summary>
        /// Read-only view of the task's TaskStatus.
        /// </summary>
        public TaskStatus Status
        {
            get
            {
                return AbortOnException.CallFunc<TaskStatus>(delegate () { return InternalTask.TaskStatus; });
            }
        }

        /// <summary>
        /// eINACTIVE_SELF means this task is disabled while every ancestor is active;
        /// eINACTIVE_PARENT means some ancestor is inactive, whatever this task's own flag is.
        /// </summary>
        public enum ActiveSimulationStatus
        {
            eACTIVE, eINACTIVE_SELF, eINACTIVE_PARENT
        }

        /// <summary>
        /// Turns CalcProgress into text: above 1 is the finished string, below 0 the pending
        /// string, and anything else a percentage. Example: 0.4567 gives "45.67%", and exactly 1.0
        /// gives "100%". When no simulation is shown, CalcProgress returns 0, so the text is "0%".
        /// </summary>
        public String SimulationProgress
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate ()
                {
                    double progress = CalcProgress();

                    if (progress > 1.0)
                    {
                        return TimelinerDockPanePlugin.MyPlugin.GetStringSafe("TASKS_FINISHED");
                    }
                    else if (progress < 0.0)
                    {
                        return TimelinerDockPanePlugin.MyPlugin.GetStringSafe("TASKS_PENDING");
                    }
                    else
                    {
                        return progress.ToString("0.##%");
                    }
                });
            }
        }

        /// <summary>
        /// Measures how far the simulation's current time has moved through the task's dates, where
        /// 0 is the start and 1 is the end.
        /// </summary>
        private double CalcProgress()
        {
            LcTlSimulationHelper helper = LcTlSimulationHelper.Instance;

            if (helper.IsGUIActive())
            {
                DateTime now_time = helper.GetSimulationTime();
                // TimeSpan.MinValue marks that no usable pair of dates has been found yet, and it
                // stays so only when neither branch below assigns a span.
                TimeSpan total_ts = TimeSpan.MinValue;
                DateTime task_start = DateTime.MinValue;
                bool used_planned = false;

                // Except in the schedule view type, planned dates are preferred when they are
                // enabled and both set; otherwise the actual dates are used under the same
                // conditions.
                if (helper.GetViewType() != LcTlSimulationHelperViewType.lcTlSimulationHelperViewTypeSchedule)
                {
                    // use planned if drawn
                    if (InternalTask.IsPlannedEnabled)
                    {
                        if (InternalTask.PlannedStartDate != null)
                        {
                            if (InternalTask.PlannedEndDate != null)
                            {
                                total_ts = InternalTask.PlannedEndDate.Value - InternalTask.PlannedStartDate.Value;
                                task_start = InternalTask.PlannedStartDate.Value;
                                used_planned = true;
                            }
                        }
                    }
                }

                if (!used_planned && InternalTask.IsActualEnabled)
                {
                    if (InternalTask.ActualStartDate != null)
                    {
                        if (InternalTask.ActualEndDate != null)
                        {
                            total_ts = InternalTask.ActualEndDate.Value - InternalTask.ActualStartDate.Value;
                            task_start = InternalTask.ActualStartDate.Value;
                        }
                    }
                }

                if (total_ts != TimeSpan.MinValue)
                {
                    // Example: task from 08:00 to 16:00 with the simulation at 10:00 gives 2/8 =
                    // 0.25. A zero-length task divides by zero ticks, which gives positive
                    // infinity after its time (finished) and negative infinity before it
                    // (pending).
                    long so_far_ticks = now_time.Ticks - task_start.Ticks;
                    double actual_progress = (double)so_far_ticks / (double)total_ts.Ticks;

                    return actual_progress;
                }
            }

            return 0.0;
        }

        /// <summary>
        /// Counts the comments on the task; the comments themselves are not exposed here.
        /// </summary>
        public int Comments
        {
            get
            {
                return AbortOnException.CallFunc<int>(delegate () { return InternalTask.Comments.Count; });
            }
        }

        /// <summary>
        /// Uses the absolute difference, so an end before the start is not a milestone. When both
        /// planned dates are null they read as the same sentinel, so an undated task also counts as
        /// a milestone here.
        /// </summary>
        public Boolean IsPlannedMilestone
        {
            get
            {
                return AbortOnException.CallFunc<Boolean>(delegate ()
                {
                    TimeSpan span = PlannedEnd - PlannedStart;
                    span = span.Duration();

                    return span.Ticks == 0;
                });
            }
        }

        /// <summary>
        /// Same test on the actual dates, including the rule that an undated task counts as a
        /// milestone.
        /// </summary>
        public Boolean IsActualMilestone
        {
            get
            {
                return AbortOnException.CallFunc<Boolean>(delegate ()
                {
                    TimeSpan span = ActualEnd - ActualStart;
                    span = span.Duration();

                    return span.Ticks == 0;
                });
            }
        }

        public String DisplayId
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.DisplayId; });
            }
        }

        public String DataSource
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.DataSourceName; });
            }
        }

        /// <summary>
        /// Computed on each read by walking the ancestors, so it reflects the current enabled flags
        /// of the whole chain.
        /// </summary>
        public ActiveSimulationStatus IsActiveInSimulation
        {
            get
            {
                return CheckActiveSimulationState(this);
            }
        }

        public Boolean IsDataSourceRoot
        {
            get
            {
                return InternalTask.IsDataSourceRootTask;
            }
        }

        /// <summary>
        /// Each bar property needs both dates set and a nonzero span. Normal bars are for
        /// non-summary tasks and summary bars for summary tasks, so for one date type at most one
        /// of the pair is true and a milestone gets neither.
        /// </summary>
        public Boolean HasPlannedNormalBar
        {
            get
            {
                if (InternalTask.PlannedStartDate != null)
                {
                    if (InternalTask.PlannedEndDate != null)
                    {
                        if (!IsSummary)
                        {
                            return !IsPlannedMilestone;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Actual-date counterpart of HasPlannedNormalBar: both actual dates set, not a summary and
        /// not a zero-length span.
        /// </summary>
        public Boolean HasActualNormalBar
        {
            get
            {
                if (InternalTask.ActualStartDate != null)
                {
                    if (InternalTask.ActualEndDate != null)
                    {
                        if (!IsSummary)
                        {
                            return !IsActualMilestone;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Same date checks as the normal bar, but true only for summary tasks.
        /// </summary>
        public Boolean HasPlannedSummaryBar
        {
            get
            {
                if (InternalTask.PlannedStartDate != null)
                {
                    if (InternalTask.PlannedEndDate != null)
                    {
                        if (IsSummary)
                        {
                            return !IsPlannedMilestone;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Actual-date counterpart of HasPlannedSummaryBar.
        /// </summary>
        public Boolean HasActualSummaryBar
        {
            get
            {
                if (InternalTask.ActualStartDate != null)
                {
                    if (InternalTask.ActualEndDate != null)
                    {
                        if (IsSummary)
                        {
                            return !IsActualMilestone;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Read-only; like the cost getters, it is read straight from the task without the wrapper.
        /// </summary>
        public double? TotalCost
        {
            get
            {
                return InternalTask.TotalCost;
            }
        }

        /// <summary>
        /// User1 to User10 are read-only views of the task's ten user text fields.
        /// </summary>
        public String User1
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User1; });
            }
        }

        public String User2
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User2; });
            }
        }

        public String User3
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User3; });
            }
        }

        public String User4
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User4; });
            }
        }

        public String User5
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User5; });
            }
        }

        public String User6
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User6; });
            }
        }

        public String User7
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User7; });
            }
        }

        public String User8
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User8; });
            }
        }

        public String User9
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User9; });
            }
        }

        public String User10
        {
            get
            {
                return AbortOnException.CallFunc<String>(delegate () { return InternalTask.User10; });
            }
        }

        #endregion

        #region PROTECTED-METHODS

        /// <summary>
        /// Applies only to property changes on this activity. Any change whose new value equals the
        /// old one is cancelled, including two nulls. Example: setting TaskName from "A" to "A"
        /// cancels before any transaction opens. On a summary task, writes to the four dates and
        /// the four costs are also cancelled. The base handler always runs afterwards and sees
        /// e.Cancel as already set.
        /// </summary>
        protected override void OnActivityChanging(ActivitiesChangeEventArgs e)
        {
            if (e.Action == ActivitiesAction.PropertyValueChange && e.Activity == this)
            {
                if ((e.Value == null && e.OldValue == null)
                    || (e.Value != null && e.Value.Equals(e.OldValue)))
                {
                    e.Cancel = true;
                }
                else if (IsSummary)
                {
                    // Don't allow editing of a summary's properties directly - need to edit the children
                    if ((e.Property == PropertyUtils.GetName(() => ActualStart))
                        || (e.Property == PropertyUtils.GetName(() => ActualEnd))
                        || (e.Property == PropertyUtils.GetName(() => PlannedStart))
                        || (e.Property == PropertyUtils.GetName(() => PlannedEnd))
                        || (e.Property == PropertyUtils.GetName(() => MaterialCost))
                        || (e.Property == PropertyUtils.GetName(() => EquipmentCost))
                        || (e.Property == PropertyUtils.GetName(() => LaborCost))
                        || (e.Property == PropertyUtils.GetName(() => SubcontractorCost))
                        )
                    {
                        e.Cancel = true;
                    }
                }
            }

            base.OnActivityChanging(e);
        }

        protected override void OnActivityChanged(ActivitiesChangeEventArgs e)
        {
            if (e.Action == ActivitiesAction.PropertyValueChange && e.Activity == this)
            {
                // Releases the extra level that BeginEdit added when the edit started during
                // Adjusting. When the "Adjusting" property is reported changed, is now false and
                // an edit is still open, this EndEdit brings the counter to 0 and triggers the
                // commit. A cancelled change is ignored.
                if ((!e.Cancel) && (e.Property == "Adjusting") && !Adjusting && m_current_edit != EditType.eNONE)
                {
                    EndEdit();
                }
            }

            base.OnActivityChanged(e);
        }

        /// <summary>
        /// Returns false. Summary dates and costs here are refreshed by TaskSummaryRecalculateDates
        /// and TaskSummaryRecalculateCosts in EndEdit.
        /// </summary>
        protected override bool AutoComputeSummary
        {
            get { return false; }
        }

        /// <summary>
        /// Any activity may act as a summary; whether it is one is read from IsSummary in the base
        /// class.
        /// </summary>
        protected override bool GetAllowSummary()
        {
            return true;
        }

        /// <summary>
        /// Custom properties are not supported, so any caller of this or SetCustomProperty gets
        /// NotSupportedException.
        /// </summary>
        protected override Object GetCustomProperty(String name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Post-increments a static counter shared by all instances, so the first ID handed out is
        /// "0".
        /// </summary>
        private static int GetUniqueID()
        {
            return count++;
        }

        /// <summary>
        /// The ID is assigned when it is first requested and then cached, so IDs follow the order
        /// of first request, not of construction. Example: if B is asked before A, B gets "0".
        /// </summary>
        protected override String GetID()
        {
            if (!m_got_id)
            {
                m_id = GetUniqueID().ToString();
                m_got_id = true;
            }

            return m_id;
        }

        /// <summary>
        /// The info text lives only on this activity and is not stored on the task, so it does not
        /// survive moving to another activity object.
        /// </summary>
        protected override String GetInfo()
        {
            return m_info;
        }

        /// <summary>
        /// Always false; zero-length dates are exposed through IsPlannedMilestone and
        /// IsActualMilestone instead.
        /// </summary>
        protected override bool GetMilestone()
        {
            return false;
        }

        /// <summary>
        /// Reading and writing the name goes through TaskName, so a name change made by the chart
        /// follows the same cancel, edit and commit path.
        /// </summary>
        protected override String GetName()
        {
            return TaskName;
        }

        /// <summary>
        /// Always returns the sentinel for both ends, and SetTimeInterval ignores its input, so
        /// dates are exchanged only through the planned and actual properties.
        /// </summary>
        protected override ILOG.Views.Gantt.DateTimeInterval GetTimeInterval()
        {
            return new ILOG.Views.Gantt.DateTimeInterval(GanttChartModel.m_date_invalid_gantt, GanttChartModel.m_date_invalid_gantt);
        }

        /// <summary>
        /// Converts the task's 0–100 ProgressPercent into the 0–1 fraction the chart uses. Example:
        /// 75 gives 0.75, and a null percentage gives 0.
        /// </summary>
        protected override float GetWorkComplete()
        {
            double? prog = InternalTask.ProgressPercent;

            if (prog != null)
            {
                return (float)(prog.Value / 100.0);
            }
            return 0;
        }

        protected override void SetAllowSummary(bool allowSummary)
        {
            throw new NotSupportedException();
        }

        protected override void SetCustomProperty(String name, Object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IDs come only from GetID's counter, so setting one throws.
        /// </summary>
        protected override void SetID(String id)
        {
            throw new NotSupportedException();
        }

        protected override void SetInfo(String info)
        {
            m_info = info;
        }

        /// <summary>
        /// Milestone state follows from the dates, so setting it directly throws.
        /// </summary>
        protected override void SetMilestone(bool milestone)
        {
            throw new NotSupportedException();
        }

        protected override void SetName(String name)
        {
            TaskName = name;
        }

        protected override void SetTimeInterval(ILOG.Views.Gantt.DateTimeInterval interval)
        {
        }

        /// <summary>
        /// Clamps to the range 0 to 1 and stores the value as a percentage. Example: 1.2 is clamped
        /// to 1 and stored as 100. It opens its own eMISC edit and bypasses OnActivityChanging, so
        /// it is not cancelled for unchanged values or summary tasks, and it throws if an edit of
        /// another type is still open.
        /// </summary>
        protected override void SetWorkComplete(float workComplete)
        {
            BeginEdit(EditType.eMISC, GetPropertyEditString(PropertyUtils.GetName(() => WorkComplete)));
            try
            {
                if (workComplete > 1.0f)
                {
                    workComplete = 1.0f;
                }

                if (workComplete < 0.0f)
                {
                    workComplete = 0.0f;
                }

                InternalTask.ProgressPercent = workComplete * 100.0;
            }
            finally
            {
                EndEdit();
            }
        }

        #endregion

        #region PRIVATE-METHODS

        /// <summary>
        /// Works out the root's state first, then walks back down. Any non-active ancestor turns
        /// into eINACTIVE_PARENT, and this task's own flag counts only when every ancestor is
        /// active. Example: grandparent disabled, parent enabled, self disabled gives
        /// eINACTIVE_SELF for the grandparent and eINACTIVE_PARENT for both the parent and the
        /// task.
        /// </summary>
        private static ActiveSimulationStatus CheckActiveSimulationState(GanttChartActivity act)
        {
            ActiveSimulationStatus status = ActiveSimulationStatus.eACTIVE;

            GanttChartActivity parent = act.Parent as GanttChartActivity;
            if (parent != null)
            {
                status = CheckActiveSimulationState(parent);
            }

            if (status != ActiveSimulationStatus.eACTIVE)
            {
                status = ActiveSimulationStatus.eINACTIVE_PARENT;
            }

            if ((!act.IsActive) && (status == ActiveSimulationStatus.eACTIVE))
            {
                status = ActiveSimulationStatus.eINACTIVE_SELF;
            }

            return status;
        }

        /// <summary>
        /// Maps a null timeliner date to the model's invalid-date sentinel; FromGanttDate reverses
        /// this, so a real date equal to the sentinel comes back as null.
        /// </summary>
        private static DateTime ToGanttDate(DateTime? timeliner_date)
        {
            if (timeliner_date != null)
            {
                return timeliner_date.Value;
            }

            return GanttChartModel.m_date_invalid_gantt;
        }

        private static DateTime? FromGanttDate(DateTime gantt_date)
        {
            if (gantt_date == GanttChartModel.m_date_invalid_gantt)
            {
                return null;
            }

            return gantt_date;
        }

        private static int GetDebugIndex(IActivityCollection top_collection, IActivity task)
        {
            int index = -1;

            return index;
        }


        #endregion

        #region PRIVATE-PROPERTIES

        /// <summary>
        /// Backing field for FakeTLTask, shared by every instance.
        /// </summary>
        private static TimelinerTask m_fake_tl_task = null;

        /// <summary>
        /// Set on the first GetID call so that m_id is assigned only once.
        /// </summary>
        private bool m_got_id = false;
        /// <summary>
        /// Static counter shared by every instance in the process, so IDs stay distinct across all
        /// models.
        /// </summary>
        private static int count = 0;

        /// <summary>
        /// Holds its initial text only until GetID is first called.
        /// </summary>
        private string m_id = "UNKNOWN_ID";
        private string m_info = null;

        /// <summary>
        /// Stays -1 until the CollectionIndex setter assigns a position.
        /// </summary>
        private int m_index = -1;

        /// <summary>
        /// eNONE means no edit is open; an open edit belongs to exactly one of the other three
        /// groups, and nested edits must stay in the same group.
        /// </summary>
        private enum EditType
        {
            eNONE, ePLANNED, eACTUAL, eMISC
        }

        /// <summary>
        /// Starts as eNONE, the enum's default value, and returns to it each time the outermost
        /// edit level closes.
        /// </summary>
        private EditType m_current_edit;
        /// <summary>
        /// Nesting depth of the open edits: the transaction and the copy are created when it leaves
        /// 0 and committed when it returns to 0 outside a drag.
        /// </summary>
        private int m_suppress_updates = 0;
        /// <summary>
        /// Non-null only while an outermost edit is open; EndEdit commits it, disposes it and
        /// clears it.
        /// </summary>
        private Transaction m_current_transaction = null;
        /// <summary>
        /// Childless copy of the task that receives all writes during an edit; InternalTask prefers
        /// it, and EndEdit hands it to the timeliner.
        /// </summary>
        private TimelinerTask m_editing_task = null;

        /// <summary>
        /// Set by MakeNoLongerValid and not cleared anywhere in this class.
        /// </summary>
        private bool m_not_valid = false;

        #endregion
    }
}
