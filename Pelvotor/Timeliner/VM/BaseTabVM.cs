using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Base class which the main interface tabs should derive from
    /// </summary>
    public abstract class BaseTabVM : BaseVM
    {
        private readonly string m_plugin_name_entry;

        #region Construction

        // each tab instantiates its own class - so the UID in the constructor is important
        internal BaseTabVM(string plugin_name_entry, string uid)
            : base(uid)
        {
            m_plugin_name_entry = plugin_name_entry;
        }

        #endregion

        /// <summary>
        /// The header is looked up each time it is read, so it follows the plugin's current string
        /// table.
        /// </summary>
        public string Header { get { return TimelinerDockPanePlugin.MyPlugin.GetStringSafe(m_plugin_name_entry); } }

        #region Edit Tab Selection

        // if we are selected
        private bool m_is_selected = false;
        public bool IsSelected
        {
            get { return m_is_selected; }
            // SelectedChanged runs before the notification, so tab setup or cleanup finishes
            // before the UI sees the new state.
            set { if (m_is_selected != value) { m_is_selected = value; SelectedChanged(m_is_selected); OnPropertyChanged(PropertyUtils.GetName(() => this.IsSelected)); } }
        }

        // some tabs might need to delete stuff they've created etc, or do UI cleanup - or add stuff from minor modes
        protected abstract void SelectedChanged(bool selected);
        #endregion
    }
}
