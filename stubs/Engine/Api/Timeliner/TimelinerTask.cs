// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerTask, a task of the document's TimeLiner: a
// saved item with child tasks, planned and actual dates, costs, user fields, the items it is attached
// to, its task type and the data source it came from. What a caller stores is kept with the native
// block and read back by every wrapper over it.
using System;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerTask : GroupItem
    {
        /// <summary>The synchronization id a data source provider gives the root task of its import.</summary>
        public const string DataSourceRootTaskIdentifier = "{DataSourceRootTask}";

        internal sealed class Data
        {
            public string DisplayId;
            public string SynchronizationId;
            public string SimulationTaskTypeName;
            public DateTime? PlannedStart, PlannedEnd, ActualStart, ActualEnd;
            public double? MaterialCost, LaborCost, EquipmentCost, SubcontractorCost;
            public string[] User = new string[10];
            public bool IsEnabled = true, IsActualEnabled = true, IsPlannedEnabled = true;
            public SavedItemReference AnimationPath, ScriptPath;
            public AnimationBehavior AnimationBehavior;
            public TimelinerSelection Selection = new TimelinerSelection();
            public double? ProgressPercent;
            public string DataSourceName;

            public Data Copy()
            {
                var copy = (Data)MemberwiseClone();
                copy.User = (string[])User.Clone();
                copy.Selection = new TimelinerSelection();
                copy.Selection.CopyFrom(Selection);
                return copy;
            }
        }

        protected TimelinerTask(ref NativeHandleInit init) : base(ref init) { }

        private TimelinerTask(NativeHandleInit init) : base(ref init) { }

        public TimelinerTask() : this(NewBlock(typeof(TimelinerTask))) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new TimelinerTask(ref reserved);
        }

        internal Data Values
        {
            get { return TimelinerStates.Of<Data>(m_handle); }
        }

        /// <summary>The child tasks; a task put in it becomes a child of this one.</summary>
        public new TimelinerTaskCollection Children
        {
            get { return new TimelinerTaskCollection(this); }
        }

        public string DisplayId { get { return Values.DisplayId; } set { Values.DisplayId = value; } }
        public string SynchronizationId { get { return Values.SynchronizationId; } set { Values.SynchronizationId = value; } }
        public string SimulationTaskTypeName { get { return Values.SimulationTaskTypeName; } set { Values.SimulationTaskTypeName = value; } }

        public DateTime? PlannedStartDate { get { return Values.PlannedStart; } set { Values.PlannedStart = value; } }
        public DateTime? PlannedEndDate { get { return Values.PlannedEnd; } set { Values.PlannedEnd = value; } }
        public DateTime? ActualStartDate { get { return Values.ActualStart; } set { Values.ActualStart = value; } }
        public DateTime? ActualEndDate { get { return Values.ActualEnd; } set { Values.ActualEnd = value; } }

        public double? MaterialCost { get { return Values.MaterialCost; } set { Values.MaterialCost = value; } }
        public double? LaborCost { get { return Values.LaborCost; } set { Values.LaborCost = value; } }
        public double? EquipmentCost { get { return Values.EquipmentCost; } set { Values.EquipmentCost = value; } }
        public double? SubcontractorCost { get { return Values.SubcontractorCost; } set { Values.SubcontractorCost = value; } }

        /// <summary>The sum of the costs that are set; null when none is.</summary>
        public double? TotalCost
        {
            get
            {
                var costs = new[] { MaterialCost, LaborCost, EquipmentCost, SubcontractorCost }.Where(c => c.HasValue).ToList();
                return costs.Count == 0 ? (double?)null : costs.Sum(c => c.Value);
            }
        }

        public string User1 { get { return Values.User[0]; } }
        public string User2 { get { return Values.User[1]; } }
        public string User3 { get { return Values.User[2]; } }
        public string User4 { get { return Values.User[3]; } }
        public string User5 { get { return Values.User[4]; } }
        public string User6 { get { return Values.User[5]; } }
        public string User7 { get { return Values.User[6]; } }
        public string User8 { get { return Values.User[7]; } }
        public string User9 { get { return Values.User[8]; } }
        public string User10 { get { return Values.User[9]; } }

        /// <summary>User field 0 to 9 (User1 to User10).</summary>
        public string GetUserFieldByIndex(int index)
        {
            return Values.User[index];
        }

        public void SetUserFieldByIndex(int index, string value)
        {
            Values.User[index] = value;
        }

        public bool IsEnabled { get { return Values.IsEnabled; } set { Values.IsEnabled = value; } }
        public bool IsActualEnabled { get { return Values.IsActualEnabled; } set { Values.IsActualEnabled = value; } }
        public bool IsPlannedEnabled { get { return Values.IsPlannedEnabled; } set { Values.IsPlannedEnabled = value; } }

        public SavedItemReference AnimationPath { get { return Values.AnimationPath; } set { Values.AnimationPath = value; } }
        public SavedItemReference ScriptPath { get { return Values.ScriptPath; } set { Values.ScriptPath = value; } }
        public AnimationBehavior AnimationBehavior { get { return Values.AnimationBehavior; } set { Values.AnimationBehavior = value; } }

        /// <summary>The model items the task is attached to.</summary>
        public TimelinerSelection Selection { get { return Values.Selection; } }

        public double? ProgressPercent { get { return Values.ProgressPercent; } set { Values.ProgressPercent = value; } }

        /// <summary>The display name of the data source the task was imported from; null for a task made here.</summary>
        public string DataSourceName { get { return Values.DataSourceName; } set { Values.DataSourceName = value; } }

        /// <summary>The root task of a data source's import.</summary>
        public bool IsDataSourceRootTask
        {
            get { return SynchronizationId == DataSourceRootTaskIdentifier; }
        }

        /// <summary>The actual dates against the planned ones (start, then finish); NoComparison when a date is missing.</summary>
        public TaskStatus TaskStatus
        {
            get
            {
                var v = Values;
                if (!v.PlannedStart.HasValue || !v.PlannedEnd.HasValue || !v.ActualStart.HasValue || !v.ActualEnd.HasValue)
                    return TaskStatus.NoComparison;
                int start = Math.Sign(v.ActualStart.Value.CompareTo(v.PlannedStart.Value)) + 1;
                int end = Math.Sign(v.ActualEnd.Value.CompareTo(v.PlannedEnd.Value)) + 1;
                return (TaskStatus)(1 + start * 3 + end);
            }
        }

        /// <summary>Two wrappers are the same task when they stand over the same native task.</summary>
        public override bool Equals(object obj)
        {
            var other = obj as TimelinerTask;
            return other != null && other.m_handle == m_handle;
        }

        public override int GetHashCode()
        {
            return m_handle.GetHashCode();
        }

        /// <summary>A copy of this task and all its children.</summary>
        public override SavedItem CreateCopy()
        {
            var copy = (TimelinerTask)base.CreateCopy();
            TimelinerStates.Set(copy.m_handle, Values.Copy());
            return copy;
        }

        /// <summary>A copy of this task alone.</summary>
        public TimelinerTask CreateCopyWithoutChildren()
        {
            var copy = new TimelinerTask();
            copy.DisplayName = DisplayName;
            copy.Guid = Guid;
            foreach (var comment in Comments)
                copy.Comments.Add(comment);
            TimelinerStates.Set(copy.m_handle, Values.Copy());
            return copy;
        }

        /// <summary>Takes over the name, comments and values of another task (its children stay).</summary>
        internal void CopyValuesFrom(TimelinerTask other)
        {
            DisplayName = other.DisplayName;
            Comments.Clear();
            foreach (var comment in other.Comments)
                Comments.Add(comment);
            TimelinerStates.Set(m_handle, other.Values.Copy());
        }
    }
}
