/*
 * Maps option type keys to the control classes that edit them, and defines those controls. Each
 * control reads its option when refreshed, using the lock carried by CreateSettings. User edits
 * are written back either directly through ChangeManager.SubmitSet or through a base class Commit
 * after a unit conversion. A refresh with a null RefreshState only updates the shown value; a
 * non-null one also lets a control set its label or its enabled state.
 */
using System;
using System.Windows.Forms;

using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class CustomControls
    {
        /// <summary>
        /// Binds each key string to a control class. The "tree" key is registered at top level, so
        /// it gets a whole page, while every other key is placed within a pane.
        /// </summary>
        public static void Register(ControlFactory factory)
        {
            CustomControlGenerator.CtrlGenT<ColorControl>.AddControl(factory, "color", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<TextAlign>.AddControl(factory, "tree", ControlFactory.eLevel.eTOP_LEVEL);
            CustomControlGenerator.CtrlGenT<FileControl>.AddControl(factory, "filename", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<SaveFileControl>.AddControl(factory, "savefilename", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<FolderControl>.AddControl(factory, "dirname", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<MultiFolderControl>.AddControl(factory, "dirlist", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<PercentageControl>.AddControl(factory, "factor", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<KilobyteControl>.AddControl(factory, "kilobytes", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<MegabyteControl>.AddControl(factory, "megabytes", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<MegabyteControlInMegs>.AddControl(factory, "megabytes_in_megs", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<KeyControl>.AddControl(factory, "key", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<Point3dControl>.AddControl(factory, "point3d", ControlFactory.eLevel.eWITHIN_PANE);
            CustomControlGenerator.CtrlGenT<FloatSecondsControl>.AddControl(factory, "seconds", ControlFactory.eLevel.eWITHIN_PANE);
        }

        /// <summary>
        /// Edits a colour option stored as a set of three float members, red, green and blue, each
        /// read as a fraction of full intensity.
        /// </summary>
        public class ColorControl : SetControlHandle<LogColorButton>
        {
            #region Constants
            public const string Red = "red";
            public const string Green = "green";
            public const string Blue = "blue";
            #endregion

            public ColorControl(Option opt, CreateSettings settings)
                : base(opt, settings)
            {
                MyControl.SelectedColorChanged += this.MyControl_SelectedColorChanged;
            }

            public override void Refresh(CreateSettings settings, RefreshState stateSettings)
            {
                LcUOptionSet opt_as_set = this.Option.GetAsSet(settings.Lock);

                double r = opt_as_set.GetFloat(Red);
                double g = opt_as_set.GetFloat(Green);
                double b = opt_as_set.GetFloat(Blue);

                // Each component is scaled to a byte and truncated, so 0.5 becomes 127.
                // Color.FromArgb throws when a component ends up outside 0 to 255, so a stored
                // 1.1, which gives 280, fails here.
                System.Drawing.Color disp_color = System.Drawing.Color.FromArgb(
                    (int)(r * 255),
                    (int)(g * 255),
                    (int)(b * 255)
                );

                MyControl.SelectedColor = disp_color;

                // The enabled state is only touched when the caller passes a RefreshState, as the
                // idle refresh does.
                if (null != stateSettings)
                {
                    bool disabled = false;
                    using (new LcUData())
                    {
                        disabled = Option.IsDisabled;
                    }
                    disabled &= Option.IsDisabled;
                    stateSettings.Enabled = !disabled;
                }
            }

            public override bool ShouldStretch()
            {
                return false;
            }

            /// <summary>
            /// Converts the picked colour back to fractions, so a byte of 255 gives 1.0 and 127
            /// gives about 0.498. All three members are submitted in a single SubmitSet call, under
            /// an option lock.
            /// </summary>
            void MyControl_SelectedColorChanged(object sender, ColorChangeArgs e)
            {
                using (new LcUOptionLock())
                {
                    System.Drawing.Color newcolor = e.Color;

                    LcUData data = new LcUData();
                    LcUExOptionSet to_set = new LcUExOptionSet();

                    to_set.DefineFloat(ColorControl.Red, newcolor.R / 255.0);
                    to_set.DefineFloat(ColorControl.Green, newcolor.G / 255.0);
                    to_set.DefineFloat(ColorControl.Blue, newcolor.B / 255.0);

                    ChangeManager.SubmitSet(this.Option, to_set);

                    to_set.Dispose();
                }
            }
        }

        /// <summary>
        /// Shows an integer option in a larger unit. The stored value is divided by m_scale for
        /// display, and the typed value is multiplied by it before committing.
        /// </summary>
        public class IntScalarControl : IntControl
        {
            private string m_label;
            private int m_scale;

            public IntScalarControl(Option data, CreateSettings settings, int scale, string label)
                : base(data, settings)
            {
                m_scale= scale;
                m_label= label;
            }

            protected override int GetDisplayValue(CreateSettings settings, RefreshState stateSettings)
            {
                int disp_val = base.GetDisplayValue(settings, stateSettings);
                // Integer division truncates: with the megabyte scale of 1048576, a stored 1572864
                // shows as 1.
                disp_val /= m_scale;

                if(null!=stateSettings)
                {
                    // The label becomes the option's user name, then a space, then the localized
                    // unit suffix format filled with m_label.
                    string gui_str= NWString.GetResString("RoamerGUI_UnitSuffix");
                    stateSettings.Label= this.Option.GetUserName(settings.Lock) + " " + String.Format(gui_str, m_label);
                }

                return disp_val;
            }

            /// <summary>
            /// Text that is not an integer, or overflows Int32, is rejected. The product with
            /// m_scale is checked, so a large input is rejected too. For example, 2048 * 1048576 exceeds
            /// Int32.MaxValue.
            /// </summary>
            protected override bool Commit(string text)
            {
                int int_val = 0;

                try
                {
                    int_val = Int32.Parse(text);
                    // For example, "5" typed with the kilobyte scale of 1024 commits 5120.
                    int_val = checked(int_val * m_scale);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    return false;
                }



                // The base Commit receives the scaled value as text again.
                return base.Commit(int_val.ToString());
            }
        }


        /// <summary>
        /// A float option whose label gets a localized seconds unit appended. Parsing and storing
        /// the value are left to FloatControl.
        /// </summary>
        public class FloatSecondsControl : FloatControl
        {
            public FloatSecondsControl(Option data, CreateSettings settings)
                : base(data, settings)
            {

            }
            public override void Refresh(CreateSettings settings, RefreshState stateSettings)
            {
                // This runs after the base refresh, so the label written below is the one
                // stateSettings ends up holding, in the form "name (unit)".
                base.Refresh(settings, stateSettings);
                if (null != stateSettings)
                {
                    string gui_str = NWString.GetResString("GenericGUI_Seconds");
                    stateSettings.Label = string.Format("{0} ({1})", Option.GetUserName(settings.Lock), gui_str);
                }
            }
        }


        public class KilobyteControl : IntScalarControl
        {
            public KilobyteControl(Option data, CreateSettings settings)
                : base(data, settings, 1024, NWString.GetResString("RoamerGui_Kilobytes"))
            {
            }
        }


        /// <summary>
        /// The shown value is the stored value divided by 1048576, which is 1024 * 1024.
        /// </summary>
        public class MegabyteControl : IntScalarControl
        {
            public MegabyteControl(Option data, CreateSettings settings)
                : base(data, settings, 1048576, NWString.GetResString("RoamerGui_Megabytes"))
            {
            }
        }


        /// <summary>
        /// Scale 1 leaves the number unchanged; only the megabyte unit label is added.
        /// </summary>
        public class MegabyteControlInMegs : IntScalarControl
        {
            public MegabyteControlInMegs(Option data, CreateSettings settings)
                : base(data, settings, 1, NWString.GetResString("RoamerGui_Megabytes"))
            {
            }
        }


        /// <summary>
        /// Shows an option set's member names as a tree, with one node per member and nested nodes
        /// for sub-sets.
        /// </summary>
        public class TextAlign : SetControlHandle<LogTreeControl>
        {
            public TextAlign(Option opt, CreateSettings settings)
                : base(opt, settings)
            {

            }

            public override void Refresh(CreateSettings settings, RefreshState stateSettings)
            {
                // The tree is cleared first so that repeated refreshes rebuild it instead of
                // appending duplicate nodes.
                MyControl.Clear();
                LcUOptionSet opt_as_set = this.Option.GetAsSet(settings.Lock);
                RecurseAddNodes(opt_as_set, null);
            }

            /// <summary>
            /// A null node means the current level goes straight into the tree control; otherwise
            /// the names become children of that node. Recursion depth follows the nesting of
            /// sub-option sets, and members without sub-options become leaves.
            /// </summary>
            void RecurseAddNodes(LcUOptionSet set, ITreeNode node)
            {
                for (int i = 0, count = set.GetNumOptions(); i != count; ++i)
                {
                    string name = set.GetName(i);

                    NWTreeNode me = new NWTreeNode(name);
                    if (null == node)
                        MyControl.AddNode(me);
                    else
                        node.ChildNodes.AddNode(me);

                    LcUOptionSet sub_set = set.GetSubOptions(i);
                    if (null != sub_set)
                        RecurseAddNodes(sub_set, me);
                }
            }
        }
    }
}
