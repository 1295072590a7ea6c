/*
 * Wraps a double-valued GUI command whose value can be clamped to optional minimum and maximum
 * bounds and shown in linear or angular display units. Values are kept internally in file units.
 * CanExecute and the Display properties convert them to display units through UnitWatcher and
 * LcOaUnit.Convert. Execute converts incoming display values back, clamps them and passes them to
 * the execute handler through ExecuteCommand and DoCmd. Settings that change how the control is
 * drawn bump the configuration id with IncConfigId, which CanExecute reports alongside the value.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
    using PelvoTor.clr;
    public class FloatCommand : BaseCommand, IFloatCommand
    {
        private double                      m_value;
        private UnitType                    m_mode;
        private bool                        m_has_min;
        private bool                        m_has_max;
        private double                      m_min;
        private double                      m_max;
        private double                      m_step;

        private FloatCommandExecuteHandler      m_execute_handler;
        private FloatCommandCanExecuteHandler   m_can_execute_handler;


        internal FloatCommand(string id)
            : base(id)
        {
        }


        public double Value
        {
            get { return m_value; }

            set
            {
                // Assigning the current value is a no-op; any other value is clamped by Constrain,
                // so with bounds 0..100 assigning 150 stores 100. Setting Value does not bump the
                // configuration id.
                if (m_value != value)
                {
                    value = Constrain(value);
                    m_value = value;
                }
            }
        }


        public void Execute(Object parameter, 
                            double value,
                            NumericCommandEventType ev_type,
                            LcUCIPExecutionContext  context)
        {
            // The incoming value is in display units and is converted to file units first, so the
            // comparison with Value and the bounds happen in the same units.
            double new_value = FromDisplayUnits(value);
            new_value = Constrain(new_value);

            // A DelayedEvent whose clamped value equals the current Value is dropped; other event
            // types always reach ExecuteCommand. Execute leaves Value unchanged; the handler
            // receives the new value through FloatCommandEventArgs.NewValue.
            if (new_value != Value ||
                ev_type != NumericCommandEventType.DelayedEvent)
              ExecuteCommand(new FloatCommandEventArgs(new_value, ev_type), context);
        }


        public bool CanExecute(Object parameter, out double value, out int configId)
        {
            bool is_enabled = CanExecuteCommand();

            // Value is reported in display units, the same units Execute expects back.
            double display_value = ToDisplayUnits(Value);
            value = display_value;
            configId = ConfigId;
            return is_enabled;
        }


        public UnitType UnitMode
        {
            get { return m_mode; }

            set
            {
                if (m_mode == value)
                    return;

                m_mode = value;

                // The UnitsChanged subscription follows the mode: None detaches OnUnitsChanged,
                // Linear or Angular attaches it.
                if (m_mode == UnitType.None)
                    UnitWatcher.UnitsChanged -= OnUnitsChanged;
                else
                    UnitWatcher.UnitsChanged += OnUnitsChanged;

                IncConfigId();
            }
        }


        public bool HasMinRange
        {
            get { return m_has_min; }

            set
            {
                if (m_has_min == value)
                    return;

                m_has_min = value;
                IncConfigId();
            }
        }


        public bool HasMaxRange
        {
            get { return m_has_max; }

            set
            {
                if (m_has_max == value)
                    return;

                m_has_max = value;
                IncConfigId();
            }
        }


        public double MinRange
        {
            get { return m_min; }

            set
            {
                if (m_min == value)
                    return;

                m_min = value;
                // Raising the minimum above the maximum drags the maximum up with it, e.g. setting
                // min 20 while max is 10 leaves both at 20.
                if (m_min > m_max)
                    m_max = m_min;

                // Value is clamped and the configuration id bumped only while the minimum is
                // active; otherwise the new bound is stored silently.
                if (HasMinRange)
                {
                    if (Value < m_min)
                        Value = m_min;

                    IncConfigId();
                }
            }
        }


        public double MaxRange
        {
            get { return m_max; }

            set
            {
                if (m_max == value)
                    return;

                m_max = value;
                // Lowering the maximum below the minimum drags the minimum down, mirroring
                // MinRange.
                if (m_min > m_max)
                    m_min = m_max;

                if (HasMaxRange)
                {
                    if (Value > m_max)
                        Value = m_max;

                    IncConfigId();
                }
            }
        }


        public double Step
        {
            get { return m_step ; }

            set
            {
                if (m_step  == value)
                    return;

                m_step = value;
                IncConfigId();
            }
        }


        public double DisplayMinRange
        {
            get { return ToDisplayUnits(MinRange); }
        }


        public double DisplayMaxRange
        {
            get { return ToDisplayUnits(MaxRange); }
        }


        public double DisplayStep
        {
            get { return ToDisplayUnits(Step); }
        }


        private double ToDisplayUnits(double internal_value)
        {
            // Conversion depends only on UnitMode; with UnitType.None or any other mode the value
            // passes through unchanged.
            switch (UnitMode)
            {
                case UnitType.Linear:
                    return LcOaUnit.Convert(internal_value, UnitWatcher.LinearFileUnits, UnitWatcher.LinearDisplayUnits);
                case UnitType.Angular:
                    return LcOaUnit.Convert(internal_value, UnitWatcher.AngularFileUnits, UnitWatcher.AngularDisplayUnits);
            }
            return internal_value;
        }


        private double FromDisplayUnits(double display_value)
        {
            switch (UnitMode)
            {
                case UnitType.Linear:
                    return LcOaUnit.Convert(display_value, UnitWatcher.LinearDisplayUnits, UnitWatcher.LinearFileUnits);
                case UnitType.Angular:
                    return LcOaUnit.Convert(display_value, UnitWatcher.AngularDisplayUnits, UnitWatcher.AngularFileUnits);
            }
            return display_value;
        }


        private double Constrain(double value)
        {
            // A bound applies only when its Has flag is set, so with HasMinRange false a value of
            // -5 is returned as is.
            if (HasMinRange && value < MinRange)
                value = MinRange;
            if (HasMaxRange && value > MaxRange)
                value = MaxRange;
            return value;
        }


        public override Delegate ExecuteHandler
        {
            get { return m_execute_handler; }
            // The 'as' cast stores null when the delegate is not a FloatCommandExecuteHandler,
            // which makes DoCmd return false.
            set { m_execute_handler = value as FloatCommandExecuteHandler; }
        }


        public override Delegate CanExecuteHandler
        {
            get { return m_can_execute_handler; }
            set { m_can_execute_handler = value as FloatCommandCanExecuteHandler; }
        }


        protected override bool DoCmd(EventArgs e)
        {
            if (m_execute_handler != null)
            {
                // The cast expects the FloatCommandEventArgs that Execute creates.
                m_execute_handler(this, (FloatCommandEventArgs)e);
                return true;
            }
            else
                return false;
        }


        protected override bool DoUpdate()
        {
            if (m_can_execute_handler != null)
            {
                // Returns true only when a can-execute handler was set and invoked.
                m_can_execute_handler(this);
                return true;
            }
            else
                return false;
        }


        private void OnUnitsChanged(Object sender, EventArgs e)
        {
            // Bumping the configuration id marks display-unit values such as DisplayMinRange and
            // DisplayStep as changed.
            IncConfigId();

            // required to update the UI on unit change
            CommandManager.InvokeCommandChanged(this.CommandId);
        }
    }


    public class FloatCommandEventArgs : EventArgs
    {
        public FloatCommandEventArgs(double new_val, NumericCommandEventType ev_type)
        {
            // When built by Execute, NewValue is in file units and already clamped.
            NewValue = new_val;
            EventType = ev_type;
        }

        public double NewValue { get; set; }
        public NumericCommandEventType EventType { get; set; }
    }
}
