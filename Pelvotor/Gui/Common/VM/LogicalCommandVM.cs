/*
 * Base class for view models that each wrap one underlying command. It caches the display name and
 * visibility for binding, passes the tooltip and id straight through, and lets subclasses refresh
 * their own state. RefreshCommandState updates the shared fields first and then calls the subclass
 * hook. ConfigIDChanged gives subclasses one shared way to tell when the command's configuration
 * has changed, so they reload only then.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using Microsoft.Practices.Prism.Commands;
using System;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    public abstract class LogicalCommandVM : BaseVM {
        protected LogicalCommandVM(IBaseCommand base_command) : base("LogicalCommandVM") {
            // A null command is rejected at construction, so every member can use m_base_command
            // without a null check.
            if (base_command == null) {
                throw new ArgumentNullException("base_command", 
                    "Should never be making a VM for a command if command " +
                    "doesn't exist - why are you making GUI for commands "+
                    "you can't call?");
            }
            m_base_command = base_command;
        }
        
        public string Tooltip {
            get { return m_base_command.ToolTip; }
        }
        public string DisplayName {
            get { return m_cached_display; }
            private set {
                if (value != m_cached_display) {
                    m_cached_display = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => DisplayName));
                }
            }
        }
        public bool Visible {
            get { return m_cached_visible; }
            private set {
                if (value != m_cached_visible) {
                    m_cached_visible = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Visible));
                }
            }
        }
        public string CommandId {
            get { return m_base_command.CommandId; }
        }
        public string ToolTipId {
            // Prefixes the command id; an id of "Open" gives "cmd_Open".
            get { return "cmd_" + m_base_command.CommandId; }
        }
        /// <summary>
        /// Updates the shared cached fields, then calls the subclass hook to refresh its own state.
        /// </summary>
        public void RefreshCommandState() {
            RefreshBaseCommandState();
            ProtectedRefreshCommandState();
        }
        protected abstract void ProtectedRefreshCommandState();
        /// <summary>
        /// When the id differs from the last one seen, stores it and returns true; otherwise
        /// returns false. Calling it consumes the change, so a second call with the same id returns
        /// false.
        /// </summary>
        protected bool ConfigIDChanged(int config_id) {
            if (m_config_id != config_id) {
                m_config_id = config_id;
                return (true);
            }
            return (false);
        }
        private void RefreshBaseCommandState() {
            // DisplayText is preferred; Text is the fallback when DisplayText is null or empty.
            var display_name = !string.IsNullOrEmpty(m_base_command.DisplayText) ? m_base_command.DisplayText : m_base_command.Text;
            // The name is passed through CommandManager.RemoveAccelerator before it is cached.
            display_name = Autodesk.Pelvotor.Gui.Command.CommandManager.RemoveAccelerator(display_name);
            DisplayName = display_name;
            // Both setters raise PropertyChanged only when the new value differs from the cached
            // one.
            Visible = m_base_command.Visible;
        }
        /// <summary>
        /// With this starting value, the first ConfigIDChanged call reports a change unless the
        /// command reports this exact number.
        /// </summary>
        private int m_config_id = -34465;
        private string m_cached_display;
        private bool m_cached_visible;
        private readonly IBaseCommand m_base_command;
    }
}
