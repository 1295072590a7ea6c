/*
 * Shows one bordered panel for each entry of an option set, stacked in a vertical flow layout,
 * with m_child_controls indexed by entry index. Construction builds panels for the entries present
 * at that time. Each Refresh then grows or shrinks the list to the set's current count, refreshes
 * every panel and settles which panel is selected. The selection lives in the change manager's
 * selected option, and setting Selection moves keyboard focus into the matching panel, keeping the
 * same field focused where the target panel has one.
 */
using System;
using System.Collections.Generic;
using PelvotorLogic = Autodesk.Pelvotor.Gui.Logic;
using PelvotorApi = Autodesk.Pelvotor.Api;
using PelvotorInterface = Autodesk.Pelvotor.Gui.Interface;
using LcUOptionSet = Autodesk.Pelvotor.Api.Interop.LcUOptionSet;
using LcUOptionLock = Autodesk.Pelvotor.Api.Interop.LcUOptionLock;
using VariantData = Autodesk.Pelvotor.Api.VariantData;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class PaneArrayControl : SetControlHandle<PelvotorLogic.LogContainer>, ArrayControl.IArrayPanel
    {
        public PaneArrayControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
            ChangeManager changeManager = fromSettings.ChangeManager;
            
            #region Set up layout
            DoLayout(fromSettings);
            #endregion
        }
        public override void Refresh(CreateSettings fromSettings, RefreshState stateSettings)
        {
            
            // Child panels are created and refreshed with settings nested under this container.
            using (CreateSettings nestSettings = new CreateSettings(fromSettings, MyControl))
            {
                int working_set_count = Option.GetAsSet(nestSettings.Lock).GetNumOptions();
                int current_child_count = m_child_controls.Count;

                int diff = working_set_count - current_child_count;
                // Surplus panels are removed from the end. For example, 3 entries and 5 panels
                // give diff -2, so the loop runs twice, each time removing the item at index 3 as
                // the list shifts down.
                if (diff < 0)
                {
                    #region Reduce Child Count 
                    for (int count = 0; count != diff; count--)
                    {
                        PanelHandle childHandle = m_child_controls[working_set_count];
                        m_child_controls.RemoveAt(working_set_count);
                        if (childHandle != null)
                            MyControl.RemoveControl(childHandle.Control);
                    }
                    #endregion
                }
                else
                {
                    #region Increase Child Count 
                    // New handles continue the numbering; e.g. 2 panels and 4 entries create
                    // handles for indices 2 and 3 under the set's dotted name.
                    string ownerPath = Option.GetFullyQualifiedName(fromSettings.Lock);
                    for (int count = 0; count != diff; count++) 
                    {
                        int new_index = count + current_child_count;
                        Option subOption = Option.CreateHandle(ownerPath, new_index, Option.Root);
                        CreateSubPanel(subOption, nestSettings); 
                    }
                    #endregion
                }

                int selectedChildIndex = -1;
                for (int count = 0; count < m_child_controls.Count; count++)
                {
                    PanelHandle childpanel = m_child_controls[count];
                    if (childpanel == null)
                        continue;
                    childpanel.Refresh(nestSettings, null);
                    // A panel counts as selected when it is the selected option itself or when the
                    // selected option lives inside its sub-set, identified by ParentIndex.
                    if (ChangeManager.SelectedOption == childpanel.Option
                        || (ChangeManager.SelectedOption != null && ChangeManager.SelectedOption.ParentIndex == count))
                        selectedChildIndex = count;
                }
                // When the selected option belongs to no panel, the first entry's panel, when it
                // has one, becomes selected so that a selection exists while any panel exists.
                if (selectedChildIndex < 0 && m_child_controls.Count > 0 && m_child_controls[0] != null)
                {
                    selectedChildIndex = 0;
                    ChangeManager.SelectedOption = m_child_controls[selectedChildIndex].Option;
                }
                // Assigning Selection also moves focus into that panel.
                Selection = selectedChildIndex;
                // Layout is recomputed only when panels were added or removed.
                if (Math.Abs(diff) > 0)
                {
                    MyControl.RefreshLayout();
                }
            }
        }

        private void CreateSubPanel(Option subopt, CreateSettings nestSettings)
        {
            subopt.GetAsSet(nestSettings.Lock);
            // m_panel_num only grows, so a panel name is not reused after its panel is removed.
            PanelHandle childPanel = PanelHandle.CreatePanelHandle(subopt, nestSettings, PanelHandle.eSpacer.eNoSpacer, "PaneArray_SubPanel_" + (m_panel_num++).ToString());
            // Panel creation can return null; such an entry then has no panel, and is kept as a
            // null entry so the list indices stay the option indices.
            m_child_controls.Add(childPanel);
            if (childPanel != null)
            {
                childPanel.MyControl.ShowBorder = true;
                m_flow_layout.AddControl(childPanel.Control).LayoutProperties.Resize = PelvotorInterface.NWDirection.eHorizontal;
            }
        }

        /// <summary>
        /// Runs once from the constructor; Refresh later adds panels to the same flow layout.
        /// </summary>
        private void DoLayout(CreateSettings fromSettings)
        {
            Option subopt = Option;
            
            PelvotorLogic.LogContainer window = MyControl;
            m_flow_layout = window.Layout.AddFlowPanel(PelvotorInterface.LayoutDirection.Vertical, false);
            m_flow_layout.LayoutProperties.Dock = PelvotorInterface.DockPosition.Fill;
            using (CreateSettings nestSettings = new CreateSettings(fromSettings, window))
            {
                int sub_child_count = subopt.GetAsSet(nestSettings.Lock).GetNumOptions();
                string ownerPath = subopt.GetFullyQualifiedName(fromSettings.Lock);
                for (int count = 0; count != sub_child_count; count++)
                {
                    Option subOption = Option.CreateHandle(ownerPath, count, subopt.Root);
                    CreateSubPanel(subOption, nestSettings);
                }
            }
        }

        /// <summary>
        /// Derived from the change manager's selected option: its ParentIndex when it sits inside
        /// an entry's sub-set, otherwise its own Index, or -1 when nothing is selected.
        /// </summary>
        public int Selection
        {
            get
            {
                var option = ChangeManager.SelectedOption;
                if (option != null)
                {
                    if (option.ParentIndex != -1)
                    {
                        return option.ParentIndex;
                    }
                    else
                    {
                        return option.Index;
                    }
                }
                return -1;
            }
            set
            {
                int new_sel = value;
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    int num_options = Option.GetAsSet(olock).GetNumOptions();
                    // Indexes past the set's count and negative indexes are ignored.
                    if (new_sel < 0 || new_sel >= num_options)
                    {
                        return;
                    }

                    PanelHandle child = m_child_controls[new_sel];
                    if (child == null)
                        return;
                    var enumerator = child.ControlEnumerator;
                    ControlHandle focus_item = null;
                    // A selected option past the set's count no longer names an entry, so its
                    // field is not looked for.
                    Option preserve_option = ChangeManager.SelectedOption;
                    if (preserve_option != null)
                    {
                        if (preserve_option.ParentIndex != -1)
                        {
                            if (preserve_option.ParentIndex >= num_options)
                            {
                                preserve_option = null;
                            }
                        }
                        else if (preserve_option.Index >= num_options)
                        {
                            preserve_option = null;
                        }
                    }
                    // Looks in the target panel for the control whose option has the same internal
                    // name, so moving between entries keeps the same field focused, e.g. from
                    // field "x" in panel 1 to field "x" in panel 2.
                    if (preserve_option != null)
                    {
                        string name = preserve_option.GetInternalName(olock);
                        while (enumerator.MoveNext())
                        {
                            var handle = enumerator.Current.ControlHandle;
                            if (handle.Option.GetInternalName(olock) == name)
                            {
                                focus_item = handle;
                                break;
                            }
                        }
                        // It'll have to do!
                        if (focus_item == null)
                        {
                            focus_item = child;
                        }
                    }
                    else
                    {
                        // With nothing to preserve, the panel's first control gets focus.
                        enumerator.MoveNext();
                        focus_item = enumerator.Current.ControlHandle;
                    }
                    focus_item.Control.SetFocus();
                }
            }
        }

        /// <summary>
        /// Routes to the panel for the option's entry, found the same way as in the Selection
        /// getter. Returns false when that panel is absent or declines the option.
        /// </summary>
        public override bool TrySelectOption(Option opt)
        {
            var index = opt.ParentIndex == -1 ? opt.Index : opt.ParentIndex;
            return index < m_child_controls.Count && m_child_controls[index] != null && m_child_controls[index].TrySelectOption(opt);
        }

        public ControlHandle Panel
        {
            get { return this; }
        }

        #region ArrayControl.IArrayPanel Members
        /// <summary>
        /// Always lets focus leave this array.
        /// </summary>
        public bool LoseFocus()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Counter used only to name sub-panels.
        /// </summary>
        int m_panel_num = 0;
        PelvotorInterface.IControlLayout m_flow_layout;
        List<PanelHandle> m_child_controls = new List<PanelHandle>();
    }

}
