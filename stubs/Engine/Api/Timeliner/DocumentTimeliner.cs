// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.DocumentTimeliner, a document's TimeLiner: its task
// tree, data sources, task types and appearances. Every change goes through it and is told through
// Changed (the tree's change events).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class DocumentTimeliner
    {
        private readonly FolderItem m_tasks = new FolderItem();
        private readonly FolderItem m_task_types = new FolderItem();
        private readonly FolderItem m_appearances = new FolderItem();
        private readonly List<TimelinerDataSource> m_data_sources = new List<TimelinerDataSource>();

        internal DocumentTimeliner(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }

        /// <summary>A change to the tasks, data sources, task types or appearances.</summary>
        public event EventHandler<SavedItemChangedEventArgs> Changed;

        private void OnChanged(SavedItemChangedAction action, SavedItem oldItem, SavedItem newItem, GroupItem parent, int oldIndex, int newIndex)
        {
            Changed?.Invoke(this, new SavedItemChangedEventArgs(action)
            {
                OldItem = oldItem, NewItem = newItem, OldParent = parent, NewParent = parent, OldIndex = oldIndex, NewIndex = newIndex
            });
        }

        #region Tasks

        /// <summary>The root tasks.</summary>
        public TimelinerTaskCollection Tasks
        {
            get { return new TimelinerTaskCollection(m_tasks); }
        }

        /// <summary>The group the root tasks are children of.</summary>
        public GroupItem TasksRoot
        {
            get { return m_tasks; }
        }

        /// <summary>Adds a copy of the task (with its children) as the last root task; the copy.</summary>
        public TimelinerTask TaskAddCopy(TimelinerTask task)
        {
            return TaskInsertCopy(m_tasks, m_tasks.Children.Count, task);
        }

        /// <summary>Puts a copy of the task (with its children) at index among parent's children; the copy.</summary>
        public TimelinerTask TaskInsertCopy(GroupItem parent, int index, TimelinerTask task)
        {
            var copy = (TimelinerTask)task.CreateCopy();
            parent.Children.Insert(index, copy);
            OnChanged(SavedItemChangedAction.Insert, null, copy, parent, -1, index);
            return copy;
        }

        public void TaskRemoveAt(GroupItem parent, int index)
        {
            var old = parent.Children[index];
            parent.Children.RemoveAt(index);
            OnChanged(SavedItemChangedAction.Remove, old, null, parent, index, -1);
        }

        public void TasksClear()
        {
            m_tasks.Children.Clear();
            OnChanged(SavedItemChangedAction.Reset, null, null, m_tasks, -1, -1);
        }

        /// <summary>Gives the task at index among parent's children the name and values of edited (its children stay).</summary>
        public void TaskEdit(GroupItem parent, int index, TimelinerTask edited)
        {
            var task = (TimelinerTask)parent.Children[index];
            var old = task.CreateCopyWithoutChildren();
            task.CopyValuesFrom(edited);
            OnChanged(SavedItemChangedAction.Edit, old, task, parent, index, index);
        }

        /// <summary>The task at an index path: the top of the stack is the root task's index, then each child's.</summary>
        public TimelinerTask TaskResolveIndexPath(Stack<int> path)
        {
            GroupItem group = m_tasks;
            TimelinerTask task = null;
            foreach (int index in path)
            {
                if (group == null || index < 0 || index >= group.Children.Count)
                    return null;
                task = (TimelinerTask)group.Children[index];
                group = task;
            }
            return task;
        }

        /// <summary>A summary task's (and its summary ancestors') dates: the earliest start and latest end of its children.</summary>
        public void TaskSummaryRecalculateDates(TimelinerTask task)
        {
            for (var t = task; t != null; t = t.Parent as TimelinerTask)
            {
                var children = t.Children;
                if (children.Count == 0)
                    continue;
                t.PlannedStartDate = Min(children.Select(c => c.PlannedStartDate));
                t.PlannedEndDate = Max(children.Select(c => c.PlannedEndDate));
                t.ActualStartDate = Min(children.Select(c => c.ActualStartDate));
                t.ActualEndDate = Max(children.Select(c => c.ActualEndDate));
            }
        }

        /// <summary>A summary task's (and its summary ancestors') costs: the sums of its children's.</summary>
        public void TaskSummaryRecalculateCosts(TimelinerTask task)
        {
            for (var t = task; t != null; t = t.Parent as TimelinerTask)
            {
                var children = t.Children;
                if (children.Count == 0)
                    continue;
                t.MaterialCost = Sum(children.Select(c => c.MaterialCost));
                t.LaborCost = Sum(children.Select(c => c.LaborCost));
                t.EquipmentCost = Sum(children.Select(c => c.EquipmentCost));
                t.SubcontractorCost = Sum(children.Select(c => c.SubcontractorCost));
            }
        }

        private static DateTime? Min(IEnumerable<DateTime?> dates)
        {
            var set = dates.Where(d => d.HasValue).ToList();
            return set.Count == 0 ? (DateTime?)null : set.Min();
        }

        private static DateTime? Max(IEnumerable<DateTime?> dates)
        {
            var set = dates.Where(d => d.HasValue).ToList();
            return set.Count == 0 ? (DateTime?)null : set.Max();
        }

        private static double? Sum(IEnumerable<double?> values)
        {
            var set = values.Where(d => d.HasValue).ToList();
            return set.Count == 0 ? (double?)null : set.Sum(d => d.Value);
        }

        #endregion

        #region Data sources

        public TimelinerDataSourceCollection DataSources
        {
            get { return new TimelinerDataSourceCollection(m_data_sources.ToList()); }
        }

        /// <summary>Adds a copy of the data source; the copy.</summary>
        public TimelinerDataSource DataSourceAddCopy(TimelinerDataSource dataSource)
        {
            var copy = dataSource.CreateCopy();
            m_data_sources.Add(copy);
            OnChanged(SavedItemChangedAction.Insert, null, copy, null, -1, m_data_sources.Count - 1);
            return copy;
        }

        /// <summary>Gives the data source at index the settings of dataSource (its name stays).</summary>
        public void DataSourceReplaceWithCopy(int index, TimelinerDataSource dataSource)
        {
            var old = m_data_sources[index];
            var copy = dataSource.CreateCopy();
            copy.DisplayName = old.DisplayName;
            m_data_sources[index] = copy;
            OnChanged(SavedItemChangedAction.Replace, old, copy, null, index, index);
        }

        public void DataSourceEditDisplayName(int index, string displayName)
        {
            var dataSource = m_data_sources[index];
            var old = dataSource.CreateCopy();
            string oldName = dataSource.DisplayName;
            dataSource.DisplayName = displayName;
            foreach (var root in Tasks.Where(t => t.IsDataSourceRootTask && t.DataSourceName == oldName))
                Rename(root, oldName, displayName);
            OnChanged(SavedItemChangedAction.Edit, old, dataSource, null, index, index);
        }

        private static void Rename(TimelinerTask task, string oldName, string newName)
        {
            if (task.DataSourceName == oldName)
                task.DataSourceName = newName;
            foreach (var child in task.Children)
                Rename(child, oldName, newName);
        }

        public void DataSourceRemoveAt(int index)
        {
            var old = m_data_sources[index];
            m_data_sources.RemoveAt(index);
            OnChanged(SavedItemChangedAction.Remove, old, null, null, index, -1);
        }

        /// <summary>
        /// Puts the tasks a data source's provider imported into the task tree: the result's root task,
        /// named after the data source when it has no name, with every task marked as coming from it,
        /// replaces the data source's earlier root task or, the first time, is added after the root tasks.
        /// The data source is added to the document when the document holds none of its name.
        /// </summary>
        public TimelinerTask DataSourceImportTasks(TimelinerDataSource dataSource, TimelinerImportTasksResult result)
        {
            if (DataSources.IndexOfDisplayName(dataSource.DisplayName) < 0)
                DataSourceAddCopy(dataSource);
            if (result == null || result.RootTask == null)
                return null;

            var root = result.RootTask;
            if (string.IsNullOrEmpty(root.DisplayName))
                root.DisplayName = dataSource.DisplayName;
            MarkDataSource(root, dataSource.DisplayName);

            var roots = Tasks;
            for (int i = 0; i < roots.Count; i++)
            {
                if (roots[i].IsDataSourceRootTask && roots[i].DataSourceName == dataSource.DisplayName)
                {
                    TaskRemoveAt(m_tasks, i);
                    return TaskInsertCopy(m_tasks, i, root);
                }
            }
            return TaskAddCopy(root);
        }

        private static void MarkDataSource(TimelinerTask task, string dataSourceName)
        {
            task.DataSourceName = dataSourceName;
            foreach (var child in task.Children)
                MarkDataSource(child, dataSourceName);
        }

        #endregion

        #region Task types and appearances

        /// <summary>The task types (SimulationTaskType items).</summary>
        public SavedItemCollection SimulationTaskTypes
        {
            get { return m_task_types.Children; }
        }

        public ReadOnlyCollection<SimulationAppearance> SimulationAppearances
        {
            get { return m_appearances.Children.Cast<SimulationAppearance>().ToList().AsReadOnly(); }
        }

        public SimulationTaskType SimulationTaskTypeFindByDisplayName(string displayName)
        {
            return m_task_types.Children.Cast<SimulationTaskType>().FirstOrDefault(t => t.DisplayName == displayName);
        }

        public SimulationTaskType SimulationTaskTypeAddCopy(SimulationTaskType taskType)
        {
            var copy = taskType.CreateCopy();
            m_task_types.Children.Add(copy);
            OnChanged(SavedItemChangedAction.Insert, null, copy, m_task_types, -1, m_task_types.Children.Count - 1);
            return copy;
        }

        public void SimulationTaskTypeReplaceWithCopy(int index, SimulationTaskType taskType)
        {
            var old = m_task_types.Children[index];
            var copy = taskType.CreateCopy();
            m_task_types.Children[index] = copy;
            OnChanged(SavedItemChangedAction.Replace, old, copy, m_task_types, index, index);
        }

        public void SimulationTaskTypeEditDisplayName(int index, string displayName)
        {
            var taskType = (SimulationTaskType)m_task_types.Children[index];
            var old = taskType.CreateCopy();
            taskType.DisplayName = displayName;
            OnChanged(SavedItemChangedAction.Edit, old, taskType, m_task_types, index, index);
        }

        /// <summary>Removes the first task type called displayName; false when there is none.</summary>
        public bool SimulationTaskTypeRemoveByDisplayName(string displayName)
        {
            var children = m_task_types.Children;
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].DisplayName == displayName)
                {
                    var old = children[i];
                    children.RemoveAt(i);
                    OnChanged(SavedItemChangedAction.Remove, old, null, m_task_types, i, -1);
                    return true;
                }
            }
            return false;
        }

        public SimulationAppearance SimulationAppearanceAddCopy(SimulationAppearance appearance)
        {
            var copy = appearance.CreateCopy();
            m_appearances.Children.Add(copy);
            OnChanged(SavedItemChangedAction.Insert, null, copy, m_appearances, -1, m_appearances.Children.Count - 1);
            return copy;
        }

        public void SimulationAppearanceReplaceWithCopy(int index, SimulationAppearance appearance)
        {
            var old = m_appearances.Children[index];
            var copy = appearance.CreateCopy();
            m_appearances.Children[index] = copy;
            OnChanged(SavedItemChangedAction.Edit, old, copy, m_appearances, index, index);
        }

        public void SimulationAppearanceRemoveAt(int index)
        {
            var old = m_appearances.Children[index];
            m_appearances.Children.RemoveAt(index);
            OnChanged(SavedItemChangedAction.Remove, old, null, m_appearances, index, -1);
        }

        #endregion
    }
}
