/*
 * Bundles one child entry of an options panel: the handle that drives an option, the control
 * actually placed in the container, and an optional label beside it. SetControlHandle.AddControl
 * builds one per child, and PanelHandle reads all three parts to place them in grid cells and to
 * size the labels.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Gui.Logic;

    public class ControlHandleLayout
    {
        private Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle m_ctrl_handle;
        /// <summary>
        /// Holds either the handle's own control or that control paired with a lock icon, as built
        /// by SetControlHandle.CreateLockedControl.
        /// </summary>
        private LogControl m_locked_control;
        /// <summary>
        /// Null when the option has no separate label, either because its text is shown inline or
        /// because its label text is empty.
        /// </summary>
        private LogLabel m_label;

        public ControlHandleLayout(Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle ctrlHandle, LogControl layoutControl, LogLabel label)
        {
            this.ControlHandle = ctrlHandle;
            this.Control = layoutControl;
            this.Label = label;
        }

        public Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle ControlHandle
        {
            set
            {
                this.m_ctrl_handle = value;
            }
            get
            {
                return this.m_ctrl_handle;
            }
        }

        public LogControl Control
        {
            set
            {
                this.m_locked_control = value;
            }
            get
            {
                return this.m_locked_control;
            }
        }

        public LogLabel Label
        {
            set
            {
                this.m_label = value;
            }
            get
            {
                return this.m_label;
            }
        }
    }
}
