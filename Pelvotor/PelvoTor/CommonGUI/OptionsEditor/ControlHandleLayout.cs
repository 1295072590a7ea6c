/*
 * Bundles what the options editor creates for one option: the option's handle, the control placed
 * in the layout, and an optional caption label. All three can be replaced through their setters
 * after construction. HorizontalSetPanel gives a null Label special handling and places the
 * Control directly.
 */
using PelvoTor.Gui.Logic;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class ControlHandleLayout
    {
        public ControlHandleLayout(ControlHandle ctrlHandle, LogControl layoutControl, LogLabel label)
        {
            ControlHandle = ctrlHandle;
            Control = layoutControl;
            Label = label;
        }

        public ControlHandle ControlHandle
        {
            get { return m_ctrl_handle; }
            set { m_ctrl_handle = value; }
        }

        public LogControl Control
        {
            get { return m_locked_control; }
            set { m_locked_control = value; }
        }

        public LogLabel Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        private ControlHandle m_ctrl_handle;
        private LogControl m_locked_control;
        private LogLabel m_label;
    }

}
