/*
 * Wraps an option set in a titled group box and delegates all set-panel behaviour to a PanelHandle
 * built inside it. The constructor adds the group box docked at the top, titles it with the set's
 * user name, and builds the inner panel with the box's contents as parent. Every override forwards
 * to that inner panel, and Create hands out an instance only when the panel exists.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class GroupControl : SetControlHandle<LogContainer>
    {
        public static GroupControl Create(Option optSet, CreateSettings fromSettings)
        {
            
            // The constructor is private, so this check guarantees m_interior_panel is non-null
            // for every instance callers receive; a null return lets the caller skip the group.
            var control = new GroupControl(optSet, fromSettings);
            if (control.m_interior_panel != null)
                return control;
            else
                return null;
        }

        public override IEnumerator<ControlHandleLayout> ControlEnumerator
        {
            get
            {
                return this.m_interior_panel.ControlEnumerator;
            }
        }
        public override ControlHandleLayout AddControl(ControlHandle controlHandle, CreateSettings settings)
        {
            return this.m_interior_panel.AddControl(controlHandle, settings);
        }
        public override bool TrySelectOption(Option opt)
        {
            return this.m_interior_panel.TrySelectOption(opt);
        }
        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            this.m_interior_panel.Refresh(settings, stateSettings);
        }
        public override int FindWidestLabel()
        {
            return this.m_interior_panel.FindWidestLabel();
        }
        public override void SetLabelWidth(int width)
        {
            this.m_interior_panel.SetLabelWidth(width);
        }

        private GroupControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            var layout = this.MyControl;

            var group = new LogGroupBox();
            layout.AddControl(group);
            layout.Layout.AddControl(group).LayoutProperties.Dock = DockPosition.Top;

            group.Text = optSet.GetUserName(fromSettings.Lock);

            // The sub-settings send new controls into the group box contents and are disposed once
            // the panel is built.
            using (var sub = new CreateSettings(fromSettings, group.Contents))
            {
                this.m_interior_panel = PanelHandle.CreatePanelHandle(optSet, sub, PanelHandle.eSpacer.eDONT_ADD_SPACER);
            }
        }

        /// <summary>
        /// Read by HorizontalSetPanel to mark the nested panel as top level.
        /// </summary>
        public PanelHandle InnerPanel { get { return this.m_interior_panel; } }
        private PanelHandle m_interior_panel;
    }

}
