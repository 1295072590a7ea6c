/*
 * Wraps an integer-valued GUI command whose value can be clamped to optional minimum and maximum
 * bounds. Execute clamps the incoming value and hands it to the execute handler through
 * ExecuteCommand and DoCmd. CanExecute reports the current Value and configuration id, and
 * settings that affect the control bump that id with IncConfigId. There is no unit conversion, so
 * values pass through as given.
 */
using System;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
    public class IntCommand : BaseCommand, IIntCommand
    {
        private int                         m_value;
        private bool                        m_has_min;
        private bool                        m_has_max;
        private int                         m_min;
        private int                         m_max;
        private int                         m_step;

        private IntCommandExecuteHandler    m_execute_handler;
        private IntCommandCanExecuteHandler m_can_execute_handler;


        internal IntCommand(string id)
            : base(id)
        {
        }


        public int Value
        {
            get { return m_value; }

            set
            {
                // Assigning the current value does nothing; other values are clamped, e.g. with
                // HasMaxRange set and MaxRange 10, assigning 12 stores 10. No configuration id
                // bump happens here.
                if (m_value != value)
                {
                    value = Constrain(value);
                    m_value = value;
                }
            }
        }


        public void Execute(Object parameter, 
                            int value,
                            NumericCommandEventType ev_type,
                            LcUCIPExecutionContext context)
        {
            int new_value = Constrain(value);
            // A DelayedEvent with an unchanged clamped value is skipped; every other event goes to
            // ExecuteCommand. Value itself is not assigned here; the handler gets the clamped
            // value through IntCommandEventArgs.NewValue.
            if (new_value != Value ||
                ev_type != NumericCommandEventType.DelayedEvent)
                ExecuteCommand(new IntCommandEventArgs(new_value, ev_type), context);
        }

        public bool CanExecute(Object parameter, out int value, out int configId)
        {
            bool is_enabled = CanExecuteCommand();
            value = Value;
            configId = ConfigId;
            return is_enabled;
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


        public int MinRange
        {
            get { return m_min; }

            set
            {
                if (m_min == value)
                    return;

                m_min = value;
                // Keeps min no greater than max by dragging the maximum up: setting min 5 while
                // max is 3 leaves both at 5.
                if (m_min > m_max)
                    m_max = m_min;

                // Value clamping and the id bump happen only while the minimum bound is active.
                if (HasMinRange)
                {
                    if (Value < m_min)
                        Value = m_min;

                    IncConfigId();
                }
            }
        }


        public int MaxRange
        {
            get { return m_max; }

            set
            {
                if (m_max == value)
                    return;

                m_max = value;
                // Mirrors MinRange: a maximum below the minimum pulls the minimum down to it.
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


        public int Step
        {
            get { return m_step; }

            set
            {
                if (m_step == value)
                    return;

                m_step = value;
                IncConfigId();
            }
        }


        private int Constrain(int value)
        {
            // Each bound applies only when its Has flag is set; the minimum is checked before the
            // maximum.
            if (HasMinRange && value < MinRange)
                value = MinRange;
            if (HasMaxRange && value > MaxRange)
                value = MaxRange;
            return value;
        }


        public override Delegate ExecuteHandler
        {
            get { return m_execute_handler; }
            // A delegate of another type is stored as null by the 'as' cast, so DoCmd then returns
            // false.
            set { m_execute_handler = value as IntCommandExecuteHandler; }
        }


        public override Delegate CanExecuteHandler
        {
            get { return m_can_execute_handler; }
            set { m_can_execute_handler = value as IntCommandCanExecuteHandler; }
        }


        protected override bool DoCmd(EventArgs e)
        {
            if (m_execute_handler != null)
            {
                // The cast expects the IntCommandEventArgs created in Execute.
                m_execute_handler(this, (IntCommandEventArgs)e);
                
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
    }


    public class IntCommandEventArgs : EventArgs
    {
        public IntCommandEventArgs(int new_val, NumericCommandEventType ev_type)
        {
            // When built by Execute, NewValue is already clamped.
            NewValue = new_val;
            EventType = ev_type;
        }

        public int NewValue { get; set; }
        public NumericCommandEventType EventType { get; set; }
    }
}
