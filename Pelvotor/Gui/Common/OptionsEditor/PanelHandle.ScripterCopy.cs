/*
 * Builds a grid panel for an option set and lays out one child option per row. Labels sit
 * right-aligned in column 1, and controls sit in column 2 or span wider cells. CreatePanelHandle
 * returns null when the set has nothing for the current profile, or when it yields no child
 * control and no custom option. Rows are sorted by user name unless flag bit 1 of the set is on. A
 * panel built with a spacer is top-level: after each refresh it finds the widest label across
 * itself and its nested panels, then gives every label that width.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Controls;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Logic;
    using System;
    using System.Collections.Generic;

    public class PanelHandle : SetControlHandle<LogContainer>
    {
        /// <summary>
        /// Set for panels built with eADD_SPACER or through TopLevel. Only such panels align label
        /// widths in Refresh.
        /// </summary>
        private bool m_top;

        /// <summary>
        /// Same as the four-argument overload, with an empty panel id.
        /// </summary>
        public static PanelHandle CreatePanelHandle(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet, CreateSettings fromSettings, eSpacer addSpacer)
        {
            return CreatePanelHandle(optSet, fromSettings, addSpacer, string.Empty);
        }

        public static PanelHandle CreatePanelHandle(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet, CreateSettings fromSettings, eSpacer addSpacer, string panelId)
        {
            // Becomes true once any child control is placed or the set has a custom option. If it
            // stays false, the handle is discarded and null is returned.
            bool hasControls = false;
            PanelHandle handle = new PanelHandle(optSet, fromSettings, panelId);
            LogContainer myControl = handle.MyControl;
            ChangeManager changeManager = fromSettings.ChangeManager;
            // Rows go into a grid panel that fills the container.
            IControlLayout layout = myControl.Layout.AddGridPanel();
            layout.LayoutProperties.Dock = DockPosition.Fill;
            using (CreateSettings settings = new CreateSettings(fromSettings, myControl))
            {
                LcUOptionSet set = optSet.GetAsSet(settings.Lock);
                // A set with no options for the current profile returns null before any child
                // control is built, and the handle just created is dropped.
                if (!set.HasOptionsForProfile(fromSettings.ChangeManager.CurrentProfile))
                {
                    return null;
                }
                int numOptions = set.GetNumOptions();
                VariantData data = new VariantData();
                string fullyQualifiedName = optSet.GetFullyQualifiedName(settings.Lock);
                // Pairs each child's user name with its original index, so the rows can be
                // reordered without losing which option each row belongs to.
                List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
                list.Capacity = numOptions;
                for (int i = 0; i != numOptions; i++)
                {
                    // This handle is built only to read the child's display name. The controls
                    // themselves are created from the four-argument handle further down.
                    Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option child = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(fullyQualifiedName, i, optSet.Root);
                    list.Add(new KeyValuePair<string, int>(child.GetUserName(fromSettings.Lock), i));
                }
                // When flag bit 1 of the set is clear, rows are sorted by name. For example, names
                // C, A, B at indices 0, 1, 2 become rows A(1), B(2), C(0).
                if ((set.GetMyFlags() & 1L) == 0L)
                {
                    list.Sort(new Comparison<KeyValuePair<string, int>>(PanelHandle.ByName));
                }
                // j is the grid row and key is the option index. After sorting, the two can
                // differ.
                for (int j = 0; j != numOptions; j++)
                {
                    int key = list[j].Value;
                    Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option childOption = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(optSet.OwnerPath, optSet.Index, key, optSet.Root);
                    bool inlineLabel = false;
                    // Flag 0x10 on a child marks an inline label. The control carries its own
                    // text, so it spans columns 1 and 2 instead of sitting beside a separate
                    // label.
                    if ((set.GetFlags(key) & 0x10L) != 0L)
                    {
                        inlineLabel = true;
                    }
                    ControlHandleLayout childLayout = handle.MakeControl(childOption, settings);
                    if (childLayout != null)
                    {
                        hasControls = true;
                        // Controls that ask to stretch grow to the right within their cell. All
                        // others keep their size.
                        NWDirection direction = childLayout.ControlHandle.ShouldStretch() ? NWDirection.Right : NWDirection.None;
                        AlignV alignLabel = childLayout.ControlHandle.AlignLabel;
                        if (childLayout.Label != null)
                        {
                            // Labels get a fixed size so that SetLabelWidth can later give them
                            // one common width.
                            childLayout.Label.AutoSize = false;
                            childLayout.Label.AlignText = AlignH.Right;
                            // The label goes in column 1 and the control in column 2 of row j,
                            // each one cell wide.
                            layout.AddControl(childLayout.Label).CellProperties = new CellProperties(1, j, 1, 1, AlignH.Right, alignLabel, NWDirection.None);
                            layout.AddControl(childLayout.Control).CellProperties = new CellProperties(2, j, 1, 1, 0, 0, direction);
                        }
                        else if (inlineLabel)
                        {
                            layout.AddControl(childLayout.Control).CellProperties = new CellProperties(1, j, 2, 1, 0, 0, direction);
                        }
                        else
                        {
                            // A control with neither a separate nor an inline label spans all
                            // three columns, starting at column 0.
                            layout.AddControl(childLayout.Control).CellProperties = new CellProperties(0, j, 3, 1, 0, 0, direction);
                        }
                    }
                }
                if (addSpacer == eSpacer.eADD_SPACER)
                {
                    // The spacer takes the row after the last option and grows downward, which
                    // keeps the option rows packed at the top.
                    layout.AddSpacer().CellProperties = new CellProperties(0, numOptions, NWDirection.Down);
                }
                // A custom option counts as content even when the set has no child controls.
                if (set.HasCustomOption())
                {
                    hasControls = true;
                    // The settings button is only added to panels built without a spacer.
                    if (addSpacer != eSpacer.eADD_SPACER)
                    {
                        LogButton button = new LogButton();
                        settings.Parent.AddControl(button);
                        button.Text = Application.Resources.GetStringSafe("RoamerGui_OptionsSettings");
                        // Each click takes a fresh option lock and runs the set's custom option
                        // handler.
                        button.Clicked += delegate (object sender, EventArgs args) {
                            using (LcUOptionLock optionLock = new LcUOptionLock())
                            {
                                optSet.GetAsSet(optionLock).DoCustomOption();
                            }
                        };
                        layout.AddControl(button);
                    }
                }
            }
            // Only panels built with a spacer become top-level. This happens even when null is
            // returned below.
            if (addSpacer == eSpacer.eADD_SPACER)
            {
                handle.m_top = true;
            }
            if (hasControls)
            {
                return handle;
            }
            return null;
        }

        private PanelHandle(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
        }

        private PanelHandle(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet, CreateSettings fromSettings, string panelId) : base(optSet, fromSettings, panelId)
        {
        }

        /// <summary>
        /// string.Compare here is culture-sensitive and case-sensitive, and it decides the row
        /// order by user name.
        /// </summary>
        private static int ByName(KeyValuePair<string, int> left, KeyValuePair<string, int> right)
        {
            return string.Compare(left.Key, right.Key);
        }

        /// <summary>
        /// The base refresh runs first, so labels already hold their final text when their widths
        /// are measured.
        /// </summary>
        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            base.Refresh(settings, stateSettings);
            if (this.m_top)
            {
                this.SetLabelWidth(this.FindWidestLabel());
            }
        }

        /// <summary>
        /// Unlike the base version, a child with no label of its own is checked for being a set
        /// handle, and its widest label counts too. For example, own labels of 80 and 95 px plus a
        /// nested panel reporting 120 px give 120.
        /// </summary>
        public override int FindWidestLabel()
        {
            int val = 0;
            IEnumerator<ControlHandleLayout> enumerator = base.ControlEnumerator;
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                ControlHandleLayout current = enumerator.Current;
                if (current.Label != null)
                {
                    int width = System.Windows.Forms.TextRenderer.MeasureText(current.Label.Text, DisplaySettings.DialogFont).Width;
                    if (width > val)
                    {
                        val = width;
                    }
                }
                else
                {
                    SetControlHandle<LogContainer> controlHandle = current.ControlHandle as SetControlHandle<LogContainer>;
                    if (controlHandle != null)
                    {
                        int childWidth = controlHandle.FindWidestLabel();
                        if (childWidth > val)
                        {
                            val = childWidth;
                        }
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Sets the width on this panel's own labels, keeping each label's height. It passes the
        /// same width to nested set handles, so label columns line up across nesting levels.
        /// </summary>
        public override void SetLabelWidth(int width)
        {
            IEnumerator<ControlHandleLayout> enumerator = base.ControlEnumerator;
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                ControlHandleLayout current = enumerator.Current;
                if (current.Label != null)
                {
                    current.Label.Size = new System.Drawing.Size(width, current.Label.Size.Height);
                }
                else
                {
                    SetControlHandle<LogContainer> controlHandle = current.ControlHandle as SetControlHandle<LogContainer>;
                    if (controlHandle != null)
                    {
                        controlHandle.SetLabelWidth(width);
                    }
                }
            }
        }

        /// <summary>
        /// Lets a caller mark a panel top-level or not, regardless of the spacer choice.
        /// </summary>
        public bool TopLevel
        {
            set
            {
                this.m_top = value;
            }
            get
            {
                return this.m_top;
            }
        }

        /// <summary>
        /// eADD_SPACER adds a trailing spacer row, marks the panel top-level and suppresses the
        /// custom-option button.
        /// </summary>
        public enum eSpacer
        {
            eADD_SPACER,
            eDONT_ADD_SPACER
        }
    }
}
