// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlSimulationHelper, the engine's TimeLiner simulation
// player. Its GUI is active while a simulate tab has its callbacks registered; the engine does not play
// a simulation here, so no task is the playing one; the time and view the caller sets are kept and read
// back, and the callbacks are told when they change.
using System;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTlSimulationHelper
    {
        private static readonly LcTlSimulationHelper s_instance = new LcTlSimulationHelper();
        private LcTlSimulationHelperCallbacks m_callbacks;
        private DateTime m_time = DateTime.Today;
        private LcTlSimulationHelperViewType m_view = LcTlSimulationHelperViewType.lcTlSimulationHelperViewTypePlanned;

        public static LcTlSimulationHelper Instance
        {
            get { return s_instance; }
        }

        public void SetCallbacks(LcTlSimulationHelperCallbacks callbacks)
        {
            m_callbacks = callbacks;
        }

        public bool IsGUIActive()
        {
            return m_callbacks != null;
        }

        public bool IsActiveTask(TimelinerTask task)
        {
            return false;
        }

        public DateTime GetSimulationTime()
        {
            return m_time;
        }

        public void SetSimulationTime(DateTime time)
        {
            m_time = time;
            m_callbacks?.OnUpdateTimeControls();
        }

        public LcTlSimulationHelperViewType GetViewType()
        {
            return m_view;
        }

        public void SetViewType(LcTlSimulationHelperViewType view)
        {
            m_view = view;
            m_callbacks?.OnUpdateTimeControls();
        }
    }
}
