/*
 * Shows one entry of an option array at a time, in a single bordered sub-panel. The constructor
 * sets m_rolled_index to 0 and builds the sub-panel for that entry. Setting Selection later builds
 * an option handle for the new index and retargets the same sub-panel, so no new controls are
 * created. Refresh and TrySelectOption both go through that one child panel. If the sub-panel
 * could not be created, neither of them has anything to work on.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api.Controls;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common;
    using Autodesk.Pelvotor.Gui.Logic;
    using System;

    public class PaneSingleControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel
    {
        /// <summary>
        /// Stays null when PanelHandle.CreatePanelHandle returns null. In that case Selection,
        /// Refresh and TrySelectOption all skip it.
        /// </summary>
        private PanelHandle m_child_control;
        /// <summary>
        /// Index of the array entry on show. The field starts at -1, but the constructor sets it to
        /// 0 before DoLayout runs.
        /// </summary>
        private int m_rolled_index = -1;

        public PaneSingleControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            this.m_rolled_index = 0;
            this.DoLayout(fromSettings);
        }

        /// <summary>
        /// arrayPos is not read here. The sub-panel is built without a trailing spacer, so it is
        /// not marked top-level, and it is docked to the top of the given layout.
        /// </summary>
        private void CreateSubPanel(Option subopt, CreateSettings nestSettings, int arrayPos, Autodesk.Pelvotor.Gui.Interface.IControlLayout layout)
        {
            subopt.GetAsSet(nestSettings.Lock);
            PanelHandle handle = PanelHandle.CreatePanelHandle(subopt, nestSettings, PanelHandle.eSpacer.eDONT_ADD_SPACER);
            if (handle != null)
            {
                this.m_child_control = handle;
                handle.MyControl.ShowBorder = true;
                layout.AddControl(handle.Control).LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Top;
            }
        }

        /// <summary>
        /// Builds the option handle for the current entry from this option's owner path, its index
        /// and the rolled index. It then hands that handle to CreateSubPanel together with settings
        /// scoped to this container.
        /// </summary>
        private void DoLayout(CreateSettings fromSettings)
        {
            // Clamps a negative index to 0. For example, -1 becomes 0.
            if (this.m_rolled_index <= 0)
            {
                this.m_rolled_index = 0;
            }
            LogContainer myControl = base.MyControl;
            // The scoped settings are disposed as soon as the sub-panel has been created.
            using (CreateSettings settings = new CreateSettings(fromSettings, myControl))
            {
                Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option subopt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(base.Option.OwnerPath, base.Option.Index, this.m_rolled_index, base.Option.Root);
                this.CreateSubPanel(subopt, settings, 0, myControl.Layout);
            }
        }

        /// <summary>
        /// Only the shown entry is refreshed, and stateSettings is not used. Nothing is refreshed
        /// when CreateSubPanel did not set m_child_control.
        /// </summary>
        public override void Refresh(CreateSettings fromSettings, RefreshState stateSettings)
        {
            using (CreateSettings settings = new CreateSettings(fromSettings, base.MyControl))
            {
                RefreshState state = new RefreshState();
                if (this.m_child_control != null)
                {
                    this.m_child_control.Refresh(settings, state);
                }
            }
        }

        public override bool TrySelectOption(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt)
        {
            using (LcUOptionLock @lock = new LcUOptionLock())
            {
                // Only options whose owner path equals this array's fully qualified name are
                // treated as entries of this array. Any other option returns false.
                if (opt.OwnerPath == base.Option.GetFullyQualifiedName(@lock))
                {
                    // ParentIndex picks the entry and must be below the set's option count.
                    // Selection ignores negative values, so for example -1 keeps the current entry
                    // shown while the child panel is still asked to select.
                    int parentIndex = opt.ParentIndex;
                    if (parentIndex < base.Option.GetAsSet(@lock).GetNumOptions())
                    {
                        // Switches the shown entry first, so the child panel is already pointing
                        // at the right entry when it searches for opt.
                        this.Selection = parentIndex;
                        return this.m_child_control != null && this.m_child_control.TrySelectOption(opt);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Always lets focus move away.
        /// </summary>
        public bool LoseFocus()
        {
            return true;
        }

        public int Selection
        {
            set
            {
                // Negative values are ignored and leave the current entry shown.
                if (value >= 0)
                {
                    this.m_rolled_index = value;
                    Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(base.Option.OwnerPath, base.Option.Index, this.m_rolled_index, base.Option.Root);
                    if (this.m_child_control != null)
                    {
                        // Retargets the existing sub-panel to the new entry instead of rebuilding
                        // its controls.
                        this.m_child_control.SetNewOption(opt);
                    }
                }
            }
            get
            {
                return this.m_rolled_index;
            }
        }

        /// <summary>
        /// This pane itself serves as the panel for the array contract.
        /// </summary>
        public Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle Panel
        {
            get
            {
                return this;
            }
        }
    }
}
