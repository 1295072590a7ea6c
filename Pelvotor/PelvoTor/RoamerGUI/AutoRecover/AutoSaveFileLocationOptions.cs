/*
 * Builds a custom options panel for choosing where auto-save files go. It shows a titled group box
 * in which two radio buttons share one "folder_mode" option, set to true for the first and false
 * for the second. Three child options, "folder", "manage_disk_space" and "mem_limit", are set in a
 * grid under the first button. CreateCustomLayout must run before AddControl or Refresh, because
 * both use the container and radio-button fields it assigns.
 */
namespace PelvoTor.RoamerGUI.AutoRecover
{
    public class AutoSaveFileLocationOptions : CommonGUI.OptionsEditor.CustomLayoutPanel
    {
        static private string s_path_prefix = "lcuopt."; 

        public AutoSaveFileLocationOptions(CommonGUI.OptionsEditor.Option optSet,CommonGUI.OptionsEditor.CreateSettings fromSettings)
            : base( optSet, fromSettings)
        {

        }

        /// <summary>
        /// Puts a group box over the whole panel, then places the radio buttons and the three
        /// child-option controls in a grid inside it.
        /// </summary>
        public override void CreateCustomLayout(CommonGUI.OptionsEditor.CreateSettings settings)
        {
            MySet(settings.Lock);

            // The group box goes into this panel's own container and its layout, filling it; the
            // option's user-facing name becomes its caption.
            Gui.Logic.LogContainer ctrl_parent = MyControl;
            Gui.Logic.LogGroupBox group = new Gui.Logic.LogGroupBox();
            ctrl_parent.AddControl(group);
            ctrl_parent.Layout.AddControl(group).LayoutProperties.Dock = Gui.Interface.DockPosition.Fill;
            group.Text = Option.GetUserName(settings.Lock);
            // From here on, the group's contents are the container that the AddControl override
            // below adds into; the field stays null until this assignment.
            m_ctrl_parent = group.Contents;

            // A grid panel lays out everything inside the group, so each control below also gets a
            // grid cell through CellProperties.
            Gui.Interface.IControlLayout group_layout = group.Contents.Layout.AddGridPanel();
            group_layout.LayoutProperties.Dock = Gui.Interface.DockPosition.Fill;

            string opt_fullname = Option.GetFullyQualifiedName(settings.Lock);

            //radio button option
            {
                string folder_mode_fullname = Option.MakeFullPath(opt_fullname, "folder_mode");
                // Both radio controls are built on this single handle, so they read and write the
                // same option, and each carries its own value (true or false) to select it.
                CommonGUI.OptionsEditor.Option folder_mode_handle = Option.CreateHandle(folder_mode_fullname, Option.Root);
                m_radioButton_0 = new CommonGUI.OptionsEditor.RadioControl(folder_mode_handle, settings, new clr.LcUData(true));
                // The caption resource key joins the "lcuopt." prefix, the option's full name and
                // the ".folder_mode:0" suffix; the second button uses ":1".
                m_radioButton_0.MyControl.Text = Gui.NWString.GetResString(s_path_prefix + opt_fullname + ".folder_mode:0");
                m_ctrl_parent.AddControl(m_radioButton_0.MyControl);

                m_radioButton_1 = new CommonGUI.OptionsEditor.RadioControl(folder_mode_handle, settings, new clr.LcUData(false));
                m_radioButton_1.MyControl.Text = Gui.NWString.GetResString(s_path_prefix + opt_fullname + ".folder_mode:1");
                m_ctrl_parent.AddControl(m_radioButton_1.MyControl);

            }

            //folder,manage_disk_space,mem_limit
            string folder_fullname = Option.MakeFullPath(opt_fullname, "folder");
            // Each child option is named by joining it to this option's full name and gets its own
            // handle from the root.
            CommonGUI.OptionsEditor.Option folder_handle = Option.CreateHandle(folder_fullname, Option.Root);
            CommonGUI.OptionsEditor.ControlHandleLayout control_folder = MakeControl(folder_handle, settings);
            string manage_disk_fullname = Option.MakeFullPath(opt_fullname, "manage_disk_space");
            CommonGUI.OptionsEditor.Option manage_disk_handle = Option.CreateHandle(manage_disk_fullname, Option.Root);
            CommonGUI.OptionsEditor.ControlHandleLayout control_mng_disk_space = MakeControl(manage_disk_handle, settings);
            string mem_limit_fullname = Option.MakeFullPath(opt_fullname, "mem_limit");
            CommonGUI.OptionsEditor.Option mem_limit_handle = Option.CreateHandle(mem_limit_fullname, Option.Root);
            CommonGUI.OptionsEditor.ControlHandleLayout control_mem_limit = MakeControl(mem_limit_handle, settings);

            //control_folder, control_manage_disk_space, control_mem_limit
            Gui.Interface.IControlLayoutItem item0 = group_layout.AddControl(m_radioButton_0.MyControl);
            // The first radio button takes the whole top row, a three-cell span.
            item0.CellProperties = new Gui.Interface.CellProperties(0, 0, 3, 1, Gui.Interface.AlignH.Fill, Gui.Interface.AlignV.Top, Gui.Interface.NWDirection.Down);
            {//space
                // The four-space label fills cell (0,1) so the folder control starts one column
                // in, below the first radio button.
                Gui.Logic.LogLabel spacelabel = new Gui.Logic.LogLabel();
                m_ctrl_parent.AddControl(spacelabel);
                spacelabel.Text = "    ";

                Gui.Interface.IControlLayoutItem item00 = group_layout.AddControl(spacelabel);
                item00.CellProperties = new Gui.Interface.CellProperties(0, 1, 1, 1, Gui.Interface.AlignH.Fill, Gui.Interface.AlignV.Top, Gui.Interface.NWDirection.Down);
            }
            Gui.Interface.IControlLayoutItem item1 = group_layout.AddControl(control_folder.Control);
            // Only the folder control is placed here, not its label.
            item1.CellProperties = new Gui.Interface.CellProperties(1, 1, 2, 1, Gui.Interface.AlignH.Left, Gui.Interface.AlignV.Top, Gui.Interface.NWDirection.End);
            // The manage-disk-space control sits in a right-to-left-centred flow panel one row
            // lower, with the same indent as the folder control.
            Gui.Interface.IControlLayout label_and_checkbox_layout = group_layout.AddFlowPanel(Gui.Interface.LayoutDirection.Right_Center, false);
            ((Gui.Interface.IControlLayoutItem)label_and_checkbox_layout).CellProperties = new Gui.Interface.CellProperties(1, 2, 2, 1, Gui.Interface.AlignH.Fill, Gui.Interface.AlignV.Top, Gui.Interface.NWDirection.Down);
            label_and_checkbox_layout.AddControl(control_mng_disk_space.Control);
            // The memory-limit label and input share a flow panel that starts one column further
            // in, on the row after the disk-space control.
            Gui.Interface.IControlLayout label_and_inputbox_layout = group_layout.AddFlowPanel(Gui.Interface.LayoutDirection.Right_Center, false);
            ((Gui.Interface.IControlLayoutItem)label_and_inputbox_layout).CellProperties = new Gui.Interface.CellProperties(2, 3, 1, 1, Gui.Interface.AlignH.Fill, Gui.Interface.AlignV.Top, Gui.Interface.NWDirection.End);
            label_and_inputbox_layout.AddControl(control_mem_limit.Label);
            label_and_inputbox_layout.AddControl(control_mem_limit.Control);
            // The second radio button takes the full width of the last row, below all the
            // child-option controls.
            Gui.Interface.IControlLayoutItem item3 = group_layout.AddControl(m_radioButton_1.MyControl);
            item3.CellProperties = new Gui.Interface.CellProperties(0, 4, 3, 1, Gui.Interface.AlignH.Fill, Gui.Interface.AlignV.Top, Gui.Interface.NWDirection.Down);

        }

        /// <summary>
        /// Runs base.AddControl, then adds the resulting label, if there is one, and the control to
        /// the group's contents rather than to the panel itself.
        /// </summary>
        public override CommonGUI.OptionsEditor.ControlHandleLayout AddControl(CommonGUI.OptionsEditor.ControlHandle controlHandle, CommonGUI.OptionsEditor.CreateSettings settings)
        {
            CommonGUI.OptionsEditor.ControlHandleLayout control = base.AddControl(controlHandle, settings);
            if (control.Label != null)
            {
                m_ctrl_parent.AddControl(control.Label);
            }

            m_ctrl_parent.AddControl(control.Control);
            return control;
        }

        /// <summary>
        /// The radio buttons live in their own fields, so they are refreshed by hand after
        /// base.Refresh.
        /// </summary>
        public override void Refresh(CommonGUI.OptionsEditor.CreateSettings settings, CommonGUI.OptionsEditor.RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);

            m_radioButton_0.Refresh(settings, stateSettings);
            m_radioButton_1.Refresh(settings, stateSettings);
        }
        /// <summary>
        /// Always reports zero, so this panel gives no width when labels are aligned across panels.
        /// </summary>
        public override int FindWidestLabel()
        {
            return 0;
        }

        /// <summary>
        /// Does nothing, because this panel's labels are placed by its own grid.
        /// </summary>
        public override void SetLabelWidth(int width)
        {
        }

        /// <summary>
        /// Contents container of the group box; it is set in CreateCustomLayout and used by
        /// AddControl.
        /// </summary>
        Gui.Logic.LogContainer m_ctrl_parent = null;
        CommonGUI.OptionsEditor.RadioControl m_radioButton_0 = null;
        CommonGUI.OptionsEditor.RadioControl m_radioButton_1 = null;
    }
}
