/*
 * Builds a custom options panel that shows the "mode" value of an option set as three radio
 * buttons inside a titled group box. CreateCustomLayout creates the group, stores its contents
 * area in m_ctrl_parent and wires each radio button to the set's "mode" option. AddControl later
 * places any further option controls into that same contents area, so it needs CreateCustomLayout
 * to have run first. Refresh updates the base panel and then each radio button.
 */
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using LogUI = Autodesk.Pelvotor.Gui.Logic;
using Interop = Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
namespace Autodesk.Pelvotor.Gui.Roamer.AppendMergeOption
{
    using Interop = global::PelvoTor.clr;
    public class AppendMergeOptions : CustomLayoutPanel
    {
        /// <summary>
        /// Does nothing beyond the base constructor; the controls are built later in
        /// CreateCustomLayout.
        /// </summary>
        public AppendMergeOptions(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
        }
        public override void CreateCustomLayout(CreateSettings settings)
        {
            Interop.LcUOptionSet mySetI = MySet(settings.Lock);
            LogUI.LogContainer parentCtrl = MyControl;
            var group = new LogUI.LogGroupBox();
            parentCtrl.AddControl(group);
            // Docking the group to Fill makes it take the whole panel area.
            parentCtrl.Layout.AddControl(group).LayoutProperties.Dock = DockPosition.Fill;
            group.Text = Option.GetUserName(settings.Lock);
            // Kept in a field so that AddControl can add later controls to this group.
            m_ctrl_parent = group.Contents;
            var panel = group.Contents.Layout.AddFlowPanel(LayoutDirection.TopDown, false);
            panel.LayoutProperties.Dock = DockPosition.Fill;
            var setFullname = Option.GetFullyQualifiedName(settings.Lock);
            // The radio buttons edit the "mode" child of this set, found by appending "mode" to
            // the set's fully qualified name.
            var op_name = Option.MakeFullPath(setFullname, "mode");
            Option op = Option.CreateHandle(op_name, Option.Root);
            // Each button stores a fixed value (1, 2 or 3), while its caption key uses an index
            // one lower, such as ".mode:0" for value 1.
            m_radioButton_0 = new RadioControl(op, settings, new VariantData(1));
            // The resource key is "lcuopt." followed by the set's full name and the mode suffix,
            // so captions are found per option set.
            m_radioButton_0.MyControl.Text = Application.Resources.GetStringSafe(s_path_prefix + setFullname + ".mode:0");
            m_ctrl_parent.AddControl(m_radioButton_0.MyControl);
            m_radioButton_1 = new RadioControl(op, settings, new VariantData(2));
            m_radioButton_1.MyControl.Text = Application.Resources.GetStringSafe(s_path_prefix + setFullname + ".mode:1");
            m_ctrl_parent.AddControl(m_radioButton_1.MyControl);
            m_radioButton_2 = new RadioControl(op, settings, new VariantData(3));
            m_radioButton_2.MyControl.Text = Application.Resources.GetStringSafe(s_path_prefix + setFullname + ".mode:2");
            m_ctrl_parent.AddControl(m_radioButton_2.MyControl);
            panel.AddControl(m_radioButton_0.MyControl);
            panel.AddControl(m_radioButton_1.MyControl);
            panel.AddControl(m_radioButton_2.MyControl);
        }
        /// <summary>
        /// The base creates the label and control pair; the label comes first only when there is
        /// one, followed by the control, in the group started by CreateCustomLayout.
        /// </summary>
        public override ControlHandleLayout AddControl(ControlHandle controlHandle, CreateSettings settings)
        {
            var handle_layout = base.AddControl(controlHandle, settings);
            if (handle_layout.Label != null)
            {
                m_ctrl_parent.AddControl(handle_layout.Label);
            }
            m_ctrl_parent.AddControl(handle_layout.Control);
            return handle_layout;
        }

        /// <summary>
        /// The radio buttons are created directly in CreateCustomLayout rather than through
        /// AddControl, so they are refreshed here one by one after the base.
        /// </summary>
        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);
            m_radioButton_0.Refresh(settings, stateSettings);
            m_radioButton_1.Refresh(settings, stateSettings);
            m_radioButton_2.Refresh(settings, stateSettings);
        }

        /// <summary>
        /// Reports zero, and SetLabelWidth ignores its argument, so the label width of this panel
        /// is never changed from outside.
        /// </summary>
        public override int FindWidestLabel()
        {
            return 0;
        }
        public override void SetLabelWidth(int width)
        {
        }

        private static string s_path_prefix = "lcuopt.";

        private LogUI.LogContainer m_ctrl_parent;
        RadioControl m_radioButton_0;
        RadioControl m_radioButton_1;
        RadioControl m_radioButton_2;
    }
}
