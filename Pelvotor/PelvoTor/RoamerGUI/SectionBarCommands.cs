/*
 * Handlers for the sectioning toolbar. The slider and edit Init handlers store their commands'
 * input controls. Once the slider, edit box and combo are all set, the three are handed to
 * SectionBarBridge.Init. The CmdUI handlers pass each command with its ECmdId to
 * Bridge.DoUpdateCmdUI, so Bridge decides each control's state.
 */
using PelvoTor.Gui.Logic;
using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI
{
    public class SectionBarCommands : PelvoTor.Gui.Command.NWCommandHandler
    {
        /// <summary>
        /// Each field stays null until its Init handler runs. It also stays null if the control is
        /// not of the expected type, because the as-cast yields null.
        /// </summary>
        LogToolbarSlider         m_slider;
        LogNumericTextBox        m_edit;
        LogCombo                 m_combo;

        void HookupSectioningBridge()
        {                
            // Init order is not fixed, so every Init calls this method, and it returns while any
            // of the three controls is missing. Each call made once all three are set calls
            // SectionBarBridge.Init again.
            if ((null == m_slider) || (null == m_edit) || (null == m_combo))
                return;
            PelvoTor.OdViewDll.SectionBarBridge.Init(m_slider, m_edit, m_combo);
        }

        public void RoamerGUI_OM_SECTION_SLIDER_Init(PelvoTor.Gui.Interface.ICommand command)
        {
            // A control of another type gives null here, which keeps the hookup from running.
            m_slider = command.InputControl as LogToolbarSlider;
            HookupSectioningBridge();
        }

        public void RoamerGUI_OM_SECTION_EDIT_Init(PelvoTor.Gui.Interface.ICommand command)
        {
            m_edit = command.InputControl as LogNumericTextBox;
            HookupSectioningBridge();
        }

        public void RoamerGUI_OM_SECTION_SLIDER_OnCmdUI(PelvoTor.Gui.Interface.ICommand command)
        {
            // Each CmdUI handler passes its command with the id named in the method, and Bridge
            // sets the control's state.
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_SLIDER, command );
        }

        public void RoamerGUI_OM_SECTION_EDIT_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_EDIT, command );
        }

        public void RoamerGUI_OM_SECTION_DROPDOWN_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_DROPDOWN, command );
        }

        public void RoamerGUI_OM_SECTION_STEP_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_STEP, command );
        }

        public void RoamerGUI_OM_SECTION_ENABLE_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_ENABLE, command );
        }

        public void RoamerGUI_OM_SECTION_DELETE_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_DELETE, command );
        }

        public void RoamerGUI_OM_SECTION_LINK_PLANES_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_LINK_PLANES, command );
        }

        public void RoamerGUI_OM_SECTION_SET_RANGE_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_SET_RANGE, command );
        }

        public void RoamerGUI_OM_SECTION_ALIGN_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_ALIGN, command );
        }

        /// <summary>
        /// The view-direction handlers from TOP through RIGHT follow the same pattern, each with
        /// its own id.
        /// </summary>
        public void RoamerGUI_OM_SECTION_TOP_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_TOP, command );
        }

        public void RoamerGUI_OM_SECTION_BOTTOM_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_BOTTOM, command );
        }

        public void RoamerGUI_OM_SECTION_FRONT_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_FRONT, command );
        }

        public void RoamerGUI_OM_SECTION_BACK_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_BACK, command );
        }

        public void RoamerGUI_OM_SECTION_LEFT_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_LEFT, command );
        }

        public void RoamerGUI_OM_SECTION_RIGHT_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_SECTION_RIGHT, command );
        }

    }
}
