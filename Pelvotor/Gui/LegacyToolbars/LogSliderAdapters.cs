/*
 * Connects a LogSlider toolbar control to a numeric logical command, in float and int forms.
 * Initialize takes the command and slider and hooks the slider's mouse and value events. Update
 * then reads the command's current value and configuration id, resetting the slider range when
 * that id changes. Slider events go back to the command as Execute calls: a left-button press
 * sends BeginChange, each value change sends Change, and the release sends EndChange. A guard flag
 * stops Update's own writes to the slider from being sent back to the command, and Initialize must
 * run before Update.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
    /// <summary>
    /// Adapter for a command with a double value; the slider's range and step come from the
    /// command's display properties.
    /// </summary>
    public class LogSliderFloatAdapter :  IToolbarControlAdapter
    {
        IFloatCommand m_logCmd;
        LogSlider m_slider;
        /// <summary>
        /// Last configuration id returned by CanExecute; a different id means the slider range must
        /// be rebuilt.
        /// </summary>
        int m_configId;
        /// <summary>
        /// True while Update writes to the slider, so all three event handlers return without
        /// executing the command.
        /// </summary>
        bool m_change_guard;

        public void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand)
        {
            m_logCmd = logicalCommand as IFloatCommand;

            // The input control must be a LogSlider, because the event subscriptions below use the
            // cast result directly.
            m_slider = toolbarCommand.InputControl as LogSlider;
            m_slider.MouseDown += new NWMouseArgs.Handler(m_slider_MouseDown);
            m_slider.MouseUp += new NWMouseArgs.Handler(m_slider_MouseUp);
            m_slider.ValueChanged += new Events.DoubleValueChangedArgs.Handler(m_slider_ValueChanged);
         }

        public void Update()
        {          
            m_change_guard = true;

            double command_value;
            int config_id;

            m_logCmd.CanExecute(this, out command_value, out config_id);
            // The range is rebuilt before the value is assigned, so the new value is placed within
            // the new range.
            if (config_id != m_configId)
            {
                RebuildGUI();
                m_configId = config_id;
            }

            m_slider.Value = command_value;
            m_change_guard = false;
        }

        /// <summary>
        /// Only the left button starts a change; presses with other buttons are ignored.
        /// </summary>
        void m_slider_MouseDown(object sender, NWMouseArgs e)
        {
            if (m_change_guard || (e.Button != NWMouseButton.Left))
                return;
            double new_value = m_slider.Value;

            if (m_logCmd != null)
                m_logCmd.Execute(this, new_value, NumericCommandEventType.BeginChange, LcUCIPExecutionContext.Mouse);
        }

        void m_slider_MouseUp(object sender, NWMouseArgs e)
        {
            if (m_change_guard || (e.Button != NWMouseButton.Left))
                return;
            double new_value = m_slider.Value;

            if (m_logCmd != null)
                m_logCmd.Execute(this, new_value, NumericCommandEventType.EndChange, LcUCIPExecutionContext.Mouse);
        }

        void m_slider_ValueChanged(double newValue)
        {
            if (m_change_guard)
                return;

            if (m_logCmd != null)
                m_logCmd.Execute(this, newValue, NumericCommandEventType.Change, LcUCIPExecutionContext.Mouse);
        }

        /// <summary>
        /// Uses the command's display range only when both bounds exist and the step is positive.
        /// Otherwise, for example when the command has no max range, the slider runs from 0.0 to
        /// 1.0 in steps of 0.1. The unit preference sets the decimal places in both cases.
        /// </summary>
        void RebuildGUI()
        {
            if (m_logCmd.HasMaxRange && m_logCmd.HasMinRange && m_logCmd.DisplayStep > 0)
                m_slider.SetRange(m_logCmd.DisplayMinRange, m_logCmd.DisplayMaxRange, m_logCmd.DisplayStep, LcOaUnitProps.GetDecimalPlacesPref());
            else
                m_slider.SetRange(0.0, 1.0, 0.1, LcOaUnitProps.GetDecimalPlacesPref());
        }
    }

    /// <summary>
    /// Same flow as the float adapter, but values are cast to int and the range uses the command's
    /// plain MinRange, MaxRange and Step.
    /// </summary>
    public class LogSliderIntAdapter: IToolbarControlAdapter
    {
        IIntCommand m_logCmd;
        LogSlider m_slider;
        int m_configId;
        bool m_change_guard;

        public void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand)
        {
            m_logCmd = logicalCommand as IIntCommand;

            m_slider = toolbarCommand.InputControl as LogSlider;
            m_slider.MouseDown += new NWMouseArgs.Handler(m_slider_MouseDown);
            m_slider.MouseUp += new NWMouseArgs.Handler(m_slider_MouseUp);
            m_slider.ValueChanged += new Events.DoubleValueChangedArgs.Handler(m_slider_ValueChanged);
        }

        public void Update()
        {
            m_change_guard = true;

            int cmd_value;
            int cfg_id;

            m_logCmd.CanExecute(this, out cmd_value, out cfg_id);
            if (cfg_id != m_configId)
            {
                RebuildGUI();
                m_configId = cfg_id;
            }

            m_slider.Value = cmd_value;
            m_change_guard = false;
        }

        void m_slider_MouseDown(object sender, NWMouseArgs e)
        {
            if (m_change_guard || (e.Button != NWMouseButton.Left))
                return;
            // The cast truncates toward zero, so a slider value of 2.7 is sent as 2.
            int new_value = (int)m_slider.Value;

            if (m_logCmd != null)
                m_logCmd.Execute(this, new_value, NumericCommandEventType.BeginChange, LcUCIPExecutionContext.Mouse);
        }

        void m_slider_MouseUp(object sender, NWMouseArgs e)
        {
            if (m_change_guard || (e.Button != NWMouseButton.Left))
                return;
            int new_value = (int)m_slider.Value;

            if (m_logCmd != null)
                m_logCmd.Execute(this, new_value, NumericCommandEventType.EndChange, LcUCIPExecutionContext.Mouse);
        }

        void m_slider_ValueChanged(double newValue)
        {
            if (m_change_guard)
                return;
            int int_value = (int)newValue;

            if (m_logCmd != null)
                m_logCmd.Execute(this, int_value, NumericCommandEventType.Change, LcUCIPExecutionContext.Mouse);
        }

        void RebuildGUI()
        {
            if (m_logCmd.HasMaxRange && m_logCmd.HasMinRange && m_logCmd.Step > 0)
                m_slider.SetRange(m_logCmd.MinRange, m_logCmd.MaxRange, m_logCmd.Step, LcOaUnitProps.GetDecimalPlacesPref());
            else
                m_slider.SetRange(0.0, 1.0, 0.1, LcOaUnitProps.GetDecimalPlacesPref());
        }
    };

}
