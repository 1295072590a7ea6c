using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// The tasks tab: the Gantt of the TimeLiner's tasks with a column set the user picks (basic, standard,
    /// full or custom), adding tasks, and the task exporters (the "TimelinerTasksExport" add-ins).
    /// </summary>
    public class TasksTabVM : BaseTabVM
    {
        private readonly ColumnSets m_column_sets;
        private readonly DocumentTimeliner m_doc_tl;
        private ICommand m_add_task;
        private RulesDialogVM m_rules_dialog;

        internal TasksTabVM(Gantt.GanttChartModel model, ColumnSets columnSets)
            : base("TABS_TASKS", "TasksTabVM")
        {
            m_column_sets = columnSets;
            m_doc_tl = Application.MainDocument.GetTimeliner();

            ColumnSetsVM = new ObservableCollection<ColumnOrderVM>();
            ColumnSetsVM.Add(new ColumnOrderVM(columnSets.Basic, OnColumnSetChecked));
            ColumnSetsVM.Add(new ColumnOrderVM(columnSets.Standard, OnColumnSetChecked));
            ColumnSetsVM.Add(new ColumnOrderVM(columnSets.Full, OnColumnSetChecked));
            foreach (var custom in columnSets.CustomColumnSets)
            {
                ColumnSetsVM.Add(new ColumnOrderVM(custom, OnColumnSetChecked));
            }

            // The Gantt starts on the custom set, the stored choice of columns.
            Gantt = new GanttVM(model, columnSets.CustomColumnSets[0]);
            ColumnSetsVM.Last().IsChecked = true;

            ExportPlugins = new ObservableCollection<ExportPluginVM>();
            foreach (var record in Application.Plugins.PluginRecords.OfType<AddInPluginRecord>())
            {
                if (!IsTasksExporter(record))
                {
                    continue;
                }
                var plugin = record.TryLoadPlugin() as AddInPlugin;
                if (plugin != null)
                {
                    ExportPlugins.Add(new ExportPluginVM(plugin));
                }
            }
        }

        /// <summary>The rules dialog (attaching items to tasks by rule; import and export of the rules).</summary>
        public RulesDialogVM RulesDialog => m_rules_dialog ?? (m_rules_dialog = new RulesDialogVM());

        /// <summary>Whether the add-in implements the "TimelinerTasksExport" interface.</summary>
        private static bool IsTasksExporter(PluginRecord record)
        {
            return record.PluginType.GetCustomAttributes(typeof(InterfaceAttribute), false)
                .Cast<InterfaceAttribute>().Any(a => a.Name == "TimelinerTasksExport");
        }

        protected override void DisposeManaged()
        {
            foreach (var export in ExportPlugins)
            {
                export.Dispose();
            }
            Gantt.Dispose();
            base.DisposeManaged();
        }

        public GanttVM Gantt { get; private set; }

        /// <summary>The column sets the user can pick from; checking one shows its columns.</summary>
        public ObservableCollection<ColumnOrderVM> ColumnSetsVM { get; private set; }

        /// <summary>The task exporters.</summary>
        public ObservableCollection<ExportPluginVM> ExportPlugins { get; private set; }

        private void OnColumnSetChecked(ColumnOrderVM checkedSet)
        {
            foreach (var set in ColumnSetsVM)
            {
                if (set != checkedSet)
                {
                    set.IsChecked = false;
                }
            }
            if (Gantt != null)
            {
                Gantt.Columns = checkedSet.Order;
            }
        }

        /// <summary>Adds a new task after the root tasks.</summary>
        public ICommand AddTask => m_add_task ?? (m_add_task = new DelegateCommand<object>(
            p =>
            {
                var task = new TimelinerTask();
                task.DisplayName = TimelinerDockPanePlugin.MyPlugin.GetStringSafe("TASKS_NEW_TASK");
                m_doc_tl.TaskAddCopy(task);
            }));

        protected override void SelectedChanged(bool selected)
        {
        }
    }
}
