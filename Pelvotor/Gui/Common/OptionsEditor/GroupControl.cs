/*
 * Wraps a child option panel inside a titled group box. The constructor places a group box that
 * fills this handle's container and titles it with the option set's user name. It then builds the
 * inner PanelHandle into the box's contents, without a spacer. Every set-control operation
 * (adding, enumerating, selecting, refreshing and label sizing) is passed straight to that inner
 * panel.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class GroupControl : SetControlHandle<LogContainer>
    {
        /// <summary>
        /// Returns null when the inner panel could not be built, so callers get either a usable
        /// group or nothing.
        /// </summary>
        public static GroupControl Create(Option optSet, CreateSettings fromSettings)
        {
            GroupControl ret = new GroupControl(optSet, fromSettings);
            if (ret.m_interior_panel != null)
            {
                return ret;
            }
            return null;
        }

        public override IEnumerator<ControlHandleLayout> ControlEnumerator
        {
            get { return m_interior_panel.ControlEnumerator; }
        }

        public override ControlHandleLayout AddControl(
            ControlHandle controlHandle,
            CreateSettings settings)
        {
            return m_interior_panel.AddControl(controlHandle, settings);
        }

        public override bool TrySelectOption(Option opt)
        {
            return m_interior_panel.TrySelectOption(opt);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            m_interior_panel.Refresh(settings, stateSettings);
        }

        public override int FindWidestLabel()
        {
            return m_interior_panel.FindWidestLabel();
        }

        public override void SetLabelWidth(int width)
        {
            m_interior_panel.SetLabelWidth(width);
        }

        private GroupControl(Option optSet, CreateSettings fromSettings)
            : base(optSet, fromSettings)
        {
            // The group box fills the container, so the group takes the whole area given to this
            // handle.
            LogContainer container = MyControl;
            LogGroupBox group = new LogGroupBox();
            container.AddControl(group);
            IControlLayoutItem group_layout = container.Layout.AddControl(group);
            group_layout.LayoutProperties.Dock = DockPosition.Fill;
            group.Text = optSet.GetUserName(fromSettings.Lock);
            // Child settings point the new panel at the group box contents rather than at this
            // handle's container; they are disposed once the panel exists.
            using (CreateSettings settings = new CreateSettings(fromSettings, group.Contents))
            {
                m_interior_panel = PanelHandle.CreatePanelHandle(optSet, settings, PanelHandle.eSpacer.eDONT_ADD_SPACER);
            }
        }

        /// <summary>
        /// Exposed so an enclosing panel can reach the real panel inside the group, for example to
        /// mark it top level.
        /// </summary>
        public PanelHandle InnerPanel
        {
            get { return m_interior_panel; }
        }

        private PanelHandle m_interior_panel;
    }
}
