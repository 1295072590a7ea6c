/*
 * Wraps an integer command for WPF binding, caching its value, optional limits and step with
 * change notification. The can-execute delegate refreshes them. Limits and step are reloaded only
 * when the configuration id changes, while Value is updated on every call. Execute passes the
 * chosen integer together with the current ChangeType. Unlike the floating-point wrapper, limits
 * come from the command's plain MinRange, MaxRange and Step members, and there is no text form of
 * the value.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Wrapper class for IIntCommand, with the purpose of providing a WPF-style
    /// wrapper and data access (rather than delegates as in COM), and to
    /// refresh the underlying command when objects are accessed.
    /// </summary>
    public class LogicalIntCommandVM : LogicalCommandVM {
        #region Constructors
        internal LogicalIntCommandVM(IIntCommand nw_command)
            : base(nw_command) {
            m_nw_command = nw_command;
            // New instances start in the Change mode.
            ChangeType = Interface.NumericCommandEventType.Change;
        }
        #endregion
        #region Commands and Data
        /// <summary>
        /// Tells whether MinRange applies; it is refreshed with the other limits only on a
        /// configuration change.
        /// </summary>
        public bool HasMinRange {
            get { return m_cached_has_min_range; }
            private set {
                if (value != m_cached_has_min_range) {
                    m_cached_has_min_range = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => HasMinRange));
                }
            }
        }
        public bool HasMaxRange {
            get { return m_cached_has_max_range; }
            private set {
                if (value != m_cached_has_max_range) {
                    m_cached_has_max_range = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => HasMaxRange));
                }
            }
        }
        public int MinRange {
            get { return m_cached_min_range; }
            private set {
                if (value != m_cached_min_range) {
                    m_cached_min_range = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => MinRange));
                }
            }
        }
        public int MaxRange {
            get { return m_cached_max_range; }
            private set {
                if (value != m_cached_max_range) {
                    m_cached_max_range = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => MaxRange));
                }
            }
        }
        public int Step {
            get { return m_cached_step; }
            private set {
                if (value != m_cached_step) {
                    m_cached_step = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Step));
                }
            }
        }
        /// <summary>
        /// Updated on every can-execute query, so it tracks the command even when the configuration
        /// id is unchanged.
        /// </summary>
        public int Value {
            get { return m_cached_value; }
            private set {
                if (value != m_cached_value) {
                    m_cached_value = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Value));
                }
            }
        }
        /// <summary>
        /// Publicly settable; the value it holds when the command runs is what Execute receives.
        /// </summary>
        public Interface.NumericCommandEventType ChangeType {
            get { return m_change_type; }
            set {
                if (value != m_change_type) {
                    m_change_type = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => ChangeType));
                }
            }
        }
        /// <summary>
        /// Built once on first access and shared by every binding.
        /// </summary>
        public DelegateCommand<int?> Command {
            get {
                if (m_command == null) {
                    m_command = new DelegateCommand<int?>(
                        delegate (int? o) {
                            // Null parameters are ignored, so a control with no value set does not
                            // run the command.
                            if (o.HasValue) {
                                m_nw_command.Execute(null, o.Value, ChangeType, LcUCIPExecutionContext.WorkerThread);
                            }
                        },
                        delegate (int? o) {
                            int value;
                            // If the configuration id matches the last query, the limits keep
                            // their cached values and only Value is refreshed. With ids 7, 7, 8,
                            // the limits are reloaded on the first and third calls.
                            bool can_execute = m_nw_command.CanExecute(null, out value, out int config_id);
                            if (ConfigIDChanged(config_id)) {
                                HasMinRange = m_nw_command.HasMinRange;
                                HasMaxRange = m_nw_command.HasMaxRange;
                                MinRange = m_nw_command.MinRange;
                                MaxRange = m_nw_command.MaxRange;
                                Step = m_nw_command.Step;
                            }
                            Value = value;
                            return (can_execute);
                        });
                }
                return m_command;
            }
        }
        #endregion
        #region Implementation-specific helper methods
        /// <summary>
        /// Prompts bound controls to query CanExecute again, which refreshes the cache.
        /// </summary>
        protected override void ProtectedRefreshCommandState() {
            Command.RaiseCanExecuteChanged();
        }
        #endregion
        int m_cached_min_range;
        int m_cached_max_range;
        int m_cached_step;
        int m_cached_value;
        private bool m_cached_has_min_range;
        private bool m_cached_has_max_range;
        private Interface.NumericCommandEventType m_change_type;
        private DelegateCommand<int?> m_command;
        private readonly IIntCommand m_nw_command;
    }
}
