/*
 * Wraps a floating-point command for WPF binding, caching its value, optional range limits and
 * step so controls can bind to them with change notification. The can-execute delegate is the
 * refresh point. It reads the current value and configuration id, reloads the range data only when
 * the id changes, and always updates Value. Execute passes the chosen number along with
 * ChangeType. ValueAsText formats Value according to the command's unit mode and is re-notified
 * when Value changes and also on a configuration change.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    /// <summary>
    /// Wrapper class for IFloatCommand, with the purpose of providing a WPF-style
    /// wrapper and data access (rather than delegates as in COM), and to
    /// refresh the underlying command when objects are accessed.
    /// </summary>
    public class LogicalFloatCommandVM : LogicalCommandVM {
        #region Constructors

        internal LogicalFloatCommandVM(IFloatCommand nw_command)
            : base(nw_command) {
            m_nw_command = nw_command;
            // Every new instance starts with ChangeType set to Change; the setter raises
            // PropertyChanged if that differs from the field's default.
            ChangeType = Interface.NumericCommandEventType.Change;
        }
        #endregion
        #region Commands and Data

        /// <summary>
        /// HasMinRange and HasMaxRange say whether MinRange and MaxRange apply; these five limit
        /// properties are refreshed together only on a configuration change.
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
        public double MinRange {
            get { return m_cached_min_range; }
            private set {
                if (value != m_cached_min_range) {
                    m_cached_min_range = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => MinRange));
                }
            }
        }
        public double MaxRange {
            get { return m_cached_max_range; }
            private set {
                if (value != m_cached_max_range) {
                    m_cached_max_range = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => MaxRange));
                }
            }
        }
        public double Step {
            get { return m_cached_step; }
            private set {
                if (value != m_cached_step) {
                    m_cached_step = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Step));
                }
            }
        }
        /// <summary>
        /// Also raises ValueAsText, since the text is derived from Value and has no backing field.
        /// </summary>
        public double Value {
            get { return m_cached_value; }
            private set {
                if (value != m_cached_value) {
                    m_cached_value = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Value));
                    OnPropertyChanged(PropertyUtils.GetName(() => ValueAsText));
                }
            }
        }
        public string ValueAsText {
            get {
                return ConvertToString(Value);
            }
        }
        /// <summary>
        /// Publicly settable; whatever it holds when the command runs is passed to Execute along
        /// with the value.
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
        public DelegateCommand<double?> Command {
            get {
                if (m_command == null) {
                    m_command = new DelegateCommand<double?>(
                        delegate (double? o) {
                            // A null parameter is ignored.
                            if (o.HasValue) {
                                m_nw_command.Execute(null, o.Value, ChangeType, LcUCIPExecutionContext.WorkerThread);
                            }
                        },
                        delegate (double? o) {
                            double value;
                            bool can_execute = m_nw_command.CanExecute(null, out value, out int config_id);
                            // Limits and step are read from the command's Display members, whereas
                            // the integer wrapper reads the plain MinRange, MaxRange and Step.
                            if (ConfigIDChanged(config_id)) {
                                HasMinRange = m_nw_command.HasMinRange;
                                HasMaxRange = m_nw_command.HasMaxRange;
                                MinRange = m_nw_command.DisplayMinRange;
                                MaxRange = m_nw_command.DisplayMaxRange;
                                Step = m_nw_command.DisplayStep;
                                // Raised even when the number is unchanged, so the text is
                                // reformatted after a configuration change. With ids 3 then 3 this
                                // block is skipped; with 3 then 4 it runs.
                                OnPropertyChanged(PropertyUtils.GetName(() => ValueAsText));
                            }
                            // Value's setter also notifies ValueAsText, so bindings to the text
                            // update whenever the value changes.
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
        /// Makes bound controls run the can-execute delegate again, which reloads the cached
        /// values.
        /// </summary>
        protected override void ProtectedRefreshCommandState() {
            Command.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Picks a formatter from the command's unit mode; any mode other than None, Linear or
        /// Angular leaves the result as an empty string.
        /// </summary>
        private string ConvertToString(double inputVal) {
            var convertedValue = string.Empty;
            switch (m_nw_command.UnitMode) {
                case Interface.UnitType.None:
                    convertedValue  = UnitWatcher.ValueToString(inputVal);
                    break;
                case Interface.UnitType.Linear:
                    convertedValue =  UnitWatcher.LinearDisplayValueToString(inputVal);
                    break;
                case Interface.UnitType.Angular:
                    convertedValue =   UnitWatcher.AngularDisplayValueToString(inputVal);
                    break;
            }
            return (convertedValue);
        }
        #endregion
        double m_cached_min_range;
        double m_cached_max_range;
        double m_cached_step;
        double m_cached_value;
        private bool m_cached_has_min_range;
        private bool m_cached_has_max_range;
        private Interface.NumericCommandEventType m_change_type;
        private DelegateCommand<double?> m_command;
        private readonly IFloatCommand m_nw_command;
    }
}
