using System;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Maps to the model status.
    /// SimualtionStatus has a AppearanceMode, which is an Enum
    /// but it also has a SimulationAppearanceName, which is a 'string?' with a value of null or a name matching a SimulationAppearance
    /// This VM maps to both, and can make either from this class
    /// </summary>
    public class SimulationStatusVM : BaseVM
    {
        public SimulationStatusVM(SimulationAppearanceVM appearance) : base("SimulationStatusVM")
        {
            // A status built from an appearance is always CustomAppearance and takes its name from
            // that appearance.
            m_status_mode = SimulationAppearanceMode.CustomAppearance; // i.e. 'SimualtionAppearace'
            m_appearance = appearance;
        }

        public SimulationStatusVM(SimulationAppearanceMode mode) : base("SimulationStatusVM")
        {
            m_status_mode = mode;
            String plugin_entry = string.Empty;
            // For CustomAppearance or any other mode, plugin_entry stays empty and the lookup uses
            // an empty key.
            if (mode == SimulationAppearanceMode.None)
                plugin_entry = "SIMULATION_STATUS_NONE";
            else if (mode == SimulationAppearanceMode.HiddenAppearance)
                plugin_entry = "SIMULATION_STATUS_HIDDEN";
            else if (mode == SimulationAppearanceMode.ParentAppearance)
                plugin_entry = "SIMULATION_STATUS_DEFAULT";

            // because these are never saved to the Plugin Dictionary, they wont get caught by the -> No ID entries general case, so we need to deal with it specifically
            m_name_by_enum = TimelinerDockPanePlugin.MyPlugin.TryGetString(plugin_entry);
        }

        #region State
        // this VM might map to one of the SimulationAppearanceModes - or to one of the SimulationAppearance's

        // this might be null, for the modes above, equivelant to a new SimulationStatus(SimulationAppearanceMode.HiddenAppearance)
        private SimulationAppearanceVM m_appearance;
        public SimulationAppearanceVM Appearance { get { return m_appearance; } }

        /// <summary>
        /// When there is no appearance, UserAppearanceName comes from the localised mode name.
        /// </summary>
        public bool HasAppearance { get { return m_appearance != null; } }

        private string m_name_by_enum;

        // this might be hidden
        private SimulationAppearanceMode m_status_mode = SimulationAppearanceMode.ParentAppearance;
        public SimulationAppearanceMode AppearanceMode { get { return m_status_mode; } }

        // this is the correct name for the appearance, as we use it in calculations
        public string UserAppearanceName { get { return HasAppearance ? m_appearance.Name : m_name_by_enum; } }

        #endregion
    }
}
