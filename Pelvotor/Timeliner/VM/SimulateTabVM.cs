using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// The simulate tab: the Gantt of the tasks with the simulation's columns, and the simulation time
    /// the engine's player is at. The player's notifications reach it through SimulateTabCallbacks.
    /// </summary>
    public class SimulateTabVM : BaseTabVM
    {
        private readonly SimulateTabCallbacks m_callbacks;

        internal SimulateTabVM(Gantt.GanttChartModel model, ColumnSets columnSets)
            : base("TABS_SIMULATE", "SimulateTabVM")
        {
            Gantt = new GanttVM(model, columnSets.CurrentSimulate);
            m_callbacks = new SimulateTabCallbacks(this);
            LcTlSimulationHelper.Instance.SetCallbacks(m_callbacks);
        }

        protected override void DisposeManaged()
        {
            LcTlSimulationHelper.Instance.SetCallbacks(null);
            Gantt.Dispose();
            base.DisposeManaged();
        }

        public GanttVM Gantt { get; private set; }

        /// <summary>The time the simulation shows.</summary>
        public DateTime SimulationTime
        {
            get { return LcTlSimulationHelper.Instance.GetSimulationTime(); }
            set { LcTlSimulationHelper.Instance.SetSimulationTime(value); }
        }

        /// <summary>The player moved: the time controls show its time again.</summary>
        public void UpdateControls()
        {
            OnPropertyChanged(PropertyUtils.GetName(() => SimulationTime));
        }

        /// <summary>The player asks for the task it plays to be shown.</summary>
        public void OnHighlightTask(TimelinerTask task)
        {
            Gantt.HighlightTask(task);
        }

        protected override void SelectedChanged(bool selected)
        {
        }
    }
}
