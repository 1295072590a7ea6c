/*
 * Wraps an on/off or plain action command for WPF binding. The can-execute delegate is the refresh
 * point. It reloads the caption only when the configuration id changes, and updates ToggledOn on
 * every query, but only for commands that toggle. Toggles and Shortcut are read live from the
 * command without caching or change notification, while Text and ToggledOn are cached.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Wrapper class for IToggleCommand, with the purpose of wrapping
    /// up a delegate list style wrapper and data access in WPF-style
    /// objects, and ensuring that when things are accessed it 
    /// refreshes the underlying command.
    /// </summary>
    public class LogicalToggleCommandVM : LogicalCommandVM {
        #region Constructors

        internal LogicalToggleCommandVM(IToggleCommand nw_command)
            : base(nw_command) {
            m_nw_command = nw_command;
        }
        #endregion
        #region Commands and Data

        /// <summary>
        /// Read from the command on each access, so bindings are not notified if it changes.
        /// </summary>
        public bool Toggles {
            get { return m_nw_command.Toggles; }
        }
        public bool ToggledOn {
            get { return m_cached_toggled; }
            private set {
                if (value != m_cached_toggled) {
                    m_cached_toggled = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => ToggledOn));
                }
            }
        }
        public string Text {
            get { return m_cached_text; }
            private set {
                if (value != m_cached_text) {
                    m_cached_text = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Text));
                }
            }
        }
        public NWShortcut Shortcut {
            get { return (m_nw_command.Shortcut); }
        }
        /// <summary>
        /// Built once on first access; the execute delegate ignores its parameter.
        /// </summary>
        public DelegateCommand<object> Command {
            get {
                if (m_command == null) {
                    m_command = new DelegateCommand<object>(
                        delegate (object o) {
                            m_nw_command.Execute(null, LcUCIPExecutionContext.WorkerThread);
                        },
                        delegate (object o) {
                            bool new_val;
                            bool can_execute
                                = m_nw_command.CanExecute(null, out new_val, out int config_id);
                            if (ConfigIDChanged(config_id)) {
                                // DisplayText wins when it is set; Text is used when DisplayText
                                // is null or empty.
                                if (string.IsNullOrEmpty(m_nw_command.DisplayText)) {
                                    Text = m_nw_command.Text;
                                }
                                else {
                                    Text = m_nw_command.DisplayText;
                                }
                            }
                            // For a command that does not toggle, ToggledOn keeps its last value,
                            // which is false unless it was set earlier.
                            if (Toggles) {
                                ToggledOn = new_val;
                            }
                            return (can_execute);
                        });
                }
                return m_command;
            }
        }
        #endregion
        #region Implementation-specific Helper Methods
        /// <summary>
        /// Prompts controls to run the can-execute delegate again, so Text and ToggledOn are
        /// refreshed.
        /// </summary>
        protected override void ProtectedRefreshCommandState() {
            Command.RaiseCanExecuteChanged();
        }
        #endregion
        private bool m_cached_toggled;
        private string m_cached_text;
        private DelegateCommand<object> m_command;
        private readonly IToggleCommand m_nw_command;
    }
}
