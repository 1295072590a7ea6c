/*
 * Wraps a text-valued command for WPF binding, caching its current text with change notification.
 * The can-execute delegate reads the text from the command on every query, and Execute passes the
 * control's string straight through.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Wrapper class for IStringCommand, providing a WPF-style wrapper over the
    /// underlying command, and ensuring that when any data is accessed
    /// the command is refreshed.
    /// </summary>
    public class LogicalStringCommandVM : LogicalCommandVM {
        #region Constructors

        internal LogicalStringCommandVM(IStringCommand nw_command)
            : base(nw_command) {
            m_nw_command = nw_command;
        }
        #endregion
        #region Commands and Data
        public string Text {
            get { return m_cached_text; }
            private set {
                if (value != m_cached_text) {
                    m_cached_text = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Text));
                }
            }
        }
        /// <summary>
        /// Created once on first access and reused.
        /// </summary>
        public DelegateCommand<string> Command {
            get {
                if (m_command == null) {
                    m_command = new DelegateCommand<string>(
                        delegate (string o) {
                            // The parameter is passed as is, including null; there is no null
                            // filter like the one in the numeric wrappers.
                            m_nw_command.Execute(null, o, LcUCIPExecutionContext.WorkerThread);
                        },
                        delegate (string o) {
                            string new_val;
                            bool can_execute
                                = m_nw_command.CanExecute(null, out new_val, out int config_id);
                            Text = new_val;
                            return (can_execute);
                        });
                }
                return m_command;
            }
        }
        #endregion
        #region Implementation-specific helper methods
        /// <summary>
        /// Makes bound controls query CanExecute again, which refreshes Text.
        /// </summary>
        protected override void ProtectedRefreshCommandState() {
            Command.RaiseCanExecuteChanged();
        }
        #endregion
        private string m_cached_text;
        private DelegateCommand<string> m_command;
        private readonly IStringCommand m_nw_command;
    }
}
