/*
 * Builds and shows the options editor dialog over the kernel's option tree. Each CreateDlg
 * overload builds a ControlFactory through Initialise, wraps it in an EditorDlg with an
 * OptionRoot, builds the dialog around that editor and then calls LoadStartOption. The overload
 * that takes an option set walks up from that set to the kernel root to build a path and opens the
 * editor there. If it cannot reach the root, it edits the given set directly. The dialog passes
 * Help, OK, Cancel, Close, idle and help events on to the EditorDlg and adds Export and Import
 * buttons. CreateTestData defines a sample option tree, at most once per process.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Application = Autodesk.Pelvotor.Api.Application;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class OptionsEditorDlg : LogDialog
    {
        /// <summary>
        /// Static, so it is shared by every dialog in the process; CreateTestData sets it to true
        /// the first time it runs.
        /// </summary>
        private static bool s_has_test_data = false;
        /// <summary>
        /// The editor logic that this dialog hosts. Every button, idle and help event below is
        /// passed on to it, and Factory reads from it.
        /// </summary>
        private EditorDlg m_dlg;


        /// <summary>
        /// Opens the editor at the root, with no start path and no extra control registration.
        /// </summary>
        public static OptionsEditorDlg CreateDlg(IDialogParent parent, EditFlags flags, EditorDlg.UpdateKernelHook updateKernelHook)
        {
            return CreateDlg(null, parent, flags, updateKernelHook, null);
        }

        /// <summary>
        /// Opens the editor on the kernel tree, starting at path. A null path is passed through
        /// unchanged from the short overload. The custom-control hook, when given, runs after the
        /// built-in controls are registered, so it can add to them before the EditorDlg is built.
        /// </summary>
        public static OptionsEditorDlg CreateDlg(string path, IDialogParent parent, EditFlags flags, EditorDlg.UpdateKernelHook updateKernelHook, EditorDlg.RegisterCustomControlsHook registerControlsHook)
        {
            using (new WaitCursor())
            {
                // This sets a static value, so the lock-ignoring choice stays in force for later
                // dialogs until the next call to this overload. The option-set overload only sets
                // it when it finds a path.
                Option.IgnoreLocks = ((flags & EditFlags.eIGNORE_LOCKS) != 0);
                // initialize
                ControlFactory f = Initialise();

                if (registerControlsHook != null)
                {
                    registerControlsHook(f);
                }

                // Passing a null set to OptionRoot makes the editor work on the kernel tree rather
                // than on a detached set.
                EditorDlg ed = new EditorDlg(path, f, flags, new OptionRoot(null), updateKernelHook);
                OptionsEditorDlg dlg = new OptionsEditorDlg(ed, parent, flags);

                // This runs only after the dialog has been built and has hooked the editor's
                // events.
                ed.LoadStartOption();

                System.Windows.Forms.Cursor.Current = Cursors.Arrow;
                return dlg;
            }
        }

        /// <summary>
        /// Builds a path from rootSet up to the kernel root. For a chain C under B under A under
        /// root, the path is built from "C", then "B" is joined in front, then "A"; when A's parent
        /// is the root, the editor opens at that path. If a set has no name or the chain ends
        /// without reaching the root, the code falls through and edits rootSet on its own.
        /// </summary>
        public static OptionsEditorDlg CreateDlg(IDialogParent dlgParent, LcUOptionSet rootSet, EditorDlg.UpdateKernelHook updateKernelHook, EditFlags flags)
        {
            WaitCursor waitCursor = new WaitCursor();
            // The read lock is held while the tree is walked, so parents and names are read under
            // it.
            using (LcUOptionLock readLock = new LcUOptionLock())
            {
                LcUOptionSet root_from_kernel = LcUOption.GetRoot(readLock);

                // The root is matched by its native handle, so a parent wrapper counts as the root
                // even when it is a different managed object from root_from_kernel.
                IntPtr handle_of_root_from_kernel = NativeHandleImpl.GetHandle(root_from_kernel);

                LcUOptionSet path_scanner = rootSet;
                string path = "";
                while (true)
                {
                    string set_name = path_scanner.GetMyName();
                    if (string.IsNullOrEmpty(set_name))
                    {
                        // A set with no name stops the walk, and the dialog then edits rootSet
                        // directly.
                        break; // no, not a valid set?
                    }

                    if (string.IsNullOrEmpty(path))
                    {
                        // The first name found is the deepest one; later names are placed in front
                        // of it.
                        path = set_name;
                    }
                    else
                    {
                        // add this node to the path
                        path = Option.MakeFullPath(set_name, path);
                    }

                    LcUOptionSet parent = path_scanner.GetParent();
                    if (parent == null)
                    {
                        // No parent means the chain ended without reaching the kernel root, so the
                        // direct-edit fallback is used.
                        break;
                    }
                    else if (NativeHandleImpl.GetHandle(parent) == handle_of_root_from_kernel)
                    {
                        // The root's own name is never added to the path. Note that this call
                        // passes EditFlags.eNONE and not the caller's flags.
                        OptionsEditorDlg dlg = CreateDlg(path, dlgParent, EditFlags.eNONE, updateKernelHook, null);
                        System.Windows.Forms.Cursor.Current = Cursors.Arrow;
                        return dlg;
                    }
                    else
                    {
                        // move up to the parent
                        path_scanner = parent;
                    }
                }
            }

            // Fallback: the editor works directly on rootSet, with an empty start path.
            OptionRoot test_data = new OptionRoot(rootSet);
            ControlFactory f = Initialise();
            EditorDlg ed = new EditorDlg("", f, EditFlags.eNONE, test_data, updateKernelHook);
            // The wait cursor is only released here, before the dialog is built. The early return
            // above does not release it and sets the arrow cursor itself instead.
            waitCursor.Dispose();
            
            // The caller's flags reach only the dialog here; the EditorDlg was given eNONE.
            OptionsEditorDlg dlg2 = new OptionsEditorDlg(ed, dlgParent, flags);
            ed.LoadStartOption();
            return dlg2;
        }

        /// <summary>
        /// Reads m_dlg, so it only works once the constructor has run.
        /// </summary>
        public ControlFactory Factory
        {
            get { return m_dlg.Factory; }
        }

        private OptionsEditorDlg(EditorDlg dlg, IDialogParent parent, EditFlags flags)
          : base(dlg, DialogButtons.Close, "", "RoamerGUI_OptionsDialog", parent)
        {
            // The size of 500 by 350 is in logical units. It is scaled for DPI only when the
            // parent is a WinForms Control; otherwise it is used as it is.
            Size size = new Size(500, 350);
            Control ctrl = parent as Control;
            if (ctrl != null)
            {
                size = ctrl.LogicalToDeviceUnits(size);
            }

            Title = Application.Resources.GetStringSafe("RoamerGUI_OptionsDlgTitle");
            AutoSize = false;
            Size = size;
            HelpClicked += dlg.HelpClicked;
            OKClicked += dlg.OkClicked;
            CancelClicked += dlg.CancelClicked;
            // Closing the window is treated the same way as pressing Cancel.
            Closed += dlg.CancelClicked;

            m_dlg = dlg;

            // The extra buttons sit in their own left-to-right flow panel, which goes into the
            // dialog's button row.
            LogContainer extra = new LogContainer();
            IControlLayout extras = extra.Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
            AddExtraButton("RoamerGUI_FileDialogExport", "OptionsEditor_ExportTooltip", extra, extras).Clicked += Export_Clicked;
            AddExtraButton("RoamerGUI_FileDialogImport", "OptionsEditor_ImportTooltip", extra, extras).Clicked += Import_Clicked;

            InsertButtonRowControl(extra);
            // This runs last, after the size, the handlers and the extra buttons are all set.
            InitializeDialog();
        }

        void Export_Clicked(object sender, EventArgs e)
        {
            m_dlg.DoExport();
        }

        /// <summary>
        /// A null result from the import dialog leaves the tree unchanged. Otherwise the imported
        /// values are written to the kernel root under a lock. The tree is refreshed after the lock
        /// is released, so the editor shows the new values.
        /// </summary>
        void Import_Clicked(object sender, EventArgs e)
        {
            LcUOptionSet imported = ImportDialog.Load();
            if (imported != null)
            {
                using (LcUOptionLock l = new LcUOptionLock())
                {
                    LcUOption.GetRoot(l).SetValues(imported);
                }
                m_dlg.RefreshTree();
            }
        }

        protected override void OnIdleEvent()
        {
            m_dlg.OnIdleEvent();
        }

        /// <summary>
        /// Shows help for the editor's current page and always returns true.
        /// </summary>
        protected override bool OverrideHelp()
        {
            m_dlg.DisplayHelpForPage();
            return true;
        }

        /// <summary>
        /// Adds the button to both the container and the layout, and returns it so the caller can
        /// attach a Clicked handler. The tooltip is looked up only when a key is given.
        /// </summary>
        private LogButton AddExtraButton(string title, string tooltip, LogContainer component, IControlLayout layout)
        {
            LogButton bb = new LogButton();
            bb.Text = Application.Resources.GetStringSafe(title);
            if (!string.IsNullOrEmpty(tooltip))
            {
                bb.ToolTip = Application.Resources.GetStringSafe(tooltip);
            }
            component.AddControl(bb);
            layout.AddControl(bb);
            return bb;
        }

        /// <summary>
        /// Sets up the name settings before the factory is built, then registers the built-in
        /// custom controls. Every CreateDlg path starts here.
        /// </summary>
        private static ControlFactory Initialise()
        {
            InternalNameSettings.Initialise();
            ControlFactory f = new ControlFactory();
            CustomControls.Register(f);
            return f;
        }

        /// <summary>
        /// Defines a sample option set, "lcodwin.optionstest", that covers each kind of option the
        /// editor can show. It does this under one option lock, and the static flag stops a second
        /// definition in the same process.
        /// </summary>
        private static void CreateTestData()
        {
            if (s_has_test_data)
            {
                // only create it once per session
                return;
            }

            using (new LcUOptionLock())
            {
                // The flag is set before any definition, so a failure part way through is not
                // tried again.
                s_has_test_data = true;

                LcUExOptionSet testdir = new LcUExOptionSet();
                LcUOption.DefineSet("lcodwin.optionstest", testdir);
                testdir.DefineInt32("locked", 123);
                // 0.5e3 is 500. The angular value is 180 degrees turned into radians, which is pi.
                testdir.DefineLinearFloat("linear", 0.5e3);
                testdir.DefineAngularFloat("angular", 180.0 * (Math.PI / 180));
                testdir.SetUserFlags(0, LcUOptionSetUserFlag.eLOCK_LEVEL);

                LcUExOptionSet mydir = new LcUExOptionSet();
                testdir.DefineSet("grouped", mydir, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                mydir.DefineInt32("x", 12);
                mydir.DefineInt32("y", 13);
                mydir.DefineInt32("z", 14);
                mydir.Dispose();

                LcUOptionValidator range_int = new LcUOptInt32RangeValidator(1, 10);
                // A validator limits this integer to the range 1 to 10, with a default of 5.
                testdir.DefineInt32("range1to10", 5, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, null, range_int);

                LcUOptionValidator range_float = new LcUOptFloatRangeValidator(-5, 5);
                // A validator limits this float to the range -5 to 5, with a default of 0.
                testdir.DefineFloat("frange-5to5", 0, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, null, range_float);

                // These entries share a few base types but each passes a different trailing type
                // string, giving one sample per string.
                testdir.DefineFloat("percentage", 0.5, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "factor");
                // 123450000 ticks of 100 ns each is 12.345 seconds past DateTime.MinValue.
                testdir.DefineTime("time", new DateTime(123450000));
                testdir.DefineWideString("filename", "C:\\temp.txt", LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "filename");
                testdir.DefineWideString("directory", "C:\\windows", LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "dirname");
                testdir.DefineWideString("newfile", "", LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "savefilename");
                testdir.DefineWideString("directory list", "C:\\temp;D:\\depot", LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "dirlist");

                testdir.DefineAngularFloat("angle speed", 1.1, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "velocity");
                testdir.DefineLinearFloat("linear speed", 5000.9, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "velocity");
                testdir.DefineFloat("seconds", 60, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "seconds");

                LcUExOptionSet exceptional = new LcUExOptionSet();
                testdir.DefineSet("permissions", exceptional, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                exceptional.DefineInt32("normal", 1000, LcUOptionSetProfile.eANY);
                // This entry uses the eINTERMEDIATE profile while its sibling uses eANY, so the
                // two differ only by profile.
                exceptional.DefineInt32("hidden", 4000, LcUOptionSetProfile.eINTERMEDIATE);
                exceptional.SetMyFlags(LcUOptionSetMyFlag.eGROUPED);

                LcUExOptionSet Point3d = new LcUExOptionSet();
                Point3d.DefineLinearFloat("x", 1.0);
                Point3d.DefineLinearFloat("y", -5.0);
                Point3d.DefineLinearFloat("z", 20.0);
                // Three linear components, defined under the "point3d" type string.
                testdir.DefineSet("vector", Point3d, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "point3d");

                LcUExOptionSet colorset = new LcUExOptionSet();
                colorset.DefineFloat("red", 1);
                colorset.DefineFloat("green", 0.5f);
                colorset.DefineFloat("blue", 0.5f);
                testdir.DefineSet("color", colorset, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED, "color");
                colorset.Dispose();

                LcUExOptionSet tree = new LcUExOptionSet();
                // These member names contain dots themselves, and all of them hold 50.
                tree.DefineInt32("tree.blah.val1", 50);
                tree.DefineInt32("tree.blah.val2", 50);
                tree.DefineInt32("tree.subtree.xyz", 50);
                tree.DefineInt32("tree.subtree.subsubtree", 50);
                tree.DefineInt32("tree.another.val1", 50);
                tree.DefineInt32("tree.int", 50);
                testdir.DefineSet("tree", tree, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "tree");
                tree.Dispose();


                LcUExOptionSet hiddenset = new LcUExOptionSet();
                testdir.DefineSet("hidden_set", hiddenset);
                // The nested sets below each hold one eINTERMEDIATE entry, set at different
                // depths.
                hiddenset.DefineInt32("hidden_int", -200, LcUOptionSetProfile.eINTERMEDIATE);

                LcUExOptionSet manager = new LcUExOptionSet();
                testdir.DefineSet("manager_set", manager);
                manager.DefineFloat("manager_float", -100000);

                LcUExOptionSet nested_hidden_set = new LcUExOptionSet();
                manager.DefineSet("hidden_subset", nested_hidden_set);
                nested_hidden_set.DefineWideString("hidden_string", "blahdeblah", LcUOptionSetProfile.eINTERMEDIATE);

                LcUExOptionSet int_array = new LcUExOptionSet();
                testdir.DefineSet("int_array", int_array);
                // The eARRAY flag is set before any element is added. The option added by
                // AddOptionCopy gives the element an Int32 type.
                int_array.SetMyFlags(LcUOptionSetMyFlag.eARRAY);

                LcUOptionData data = new LcUOptionData();
                VariantData var = VariantData.FromInt32(0);
                data.SetData(var);
                int_array.AddOptionCopy(data);

                // Inserts 31 elements, where element i is 1 << i. Element 0 is 1 and element 30 is
                // 1073741824, so i never reaches 31, where the shift would give a negative Int32.
                for (int i = 0; i < 31; i++)
                {
                    int filler = 1 << i;
                    int_array.ArrayInsert(i);
                    VariantData vd = VariantData.FromInt32(filler);
                    int_array.SetValue(i, vd, out _);
                }
                int_array.Dispose();


                LcUExOptionSet boolean_array = new LcUExOptionSet();
                testdir.DefineSet("bool_array", boolean_array);
                boolean_array.SetMyFlags(LcUOptionSetMyFlag.eARRAY);

                LcUOptionData data2 = new LcUOptionData();
                VariantData var2 = VariantData.FromBoolean(false);
                data2.SetData(var2);
                boolean_array.AddOptionCopy(data2);

                // Element i is true when i % 3 == 1, so indices 1, 4, 7 up to 28 are true: 10 of
                // the 31.
                for (int i = 0; i < 31; i++)
                {
                    int filler = 1 << i;
                    boolean_array.ArrayInsert(i);
                    VariantData vd = VariantData.FromBoolean((i % 3) == 1);
                    boolean_array.SetValue(i, vd, out _);
                }
                boolean_array.Dispose();

                LcUExOptionSet locked_array = new LcUExOptionSet();
                testdir.DefineSet("locked_array", locked_array);
                // The same as the boolean array but also flagged eLOCKED. Its 5 elements are true
                // only at indices 1 and 4.
                locked_array.SetMyFlags(LcUOptionSetMyFlag.eARRAY | LcUOptionSetMyFlag.eLOCKED);

                LcUOptionData data3 = new LcUOptionData();
                VariantData var3 = VariantData.FromBoolean(false);
                data3.SetData(var3);
                locked_array.AddOptionCopy(data3);

                for (int i = 0; i < 5; i++)
                {
                    int filler = 1 << i;
                    locked_array.ArrayInsert(i);
                    VariantData vd = VariantData.FromBoolean((i % 3) == 1);
                    locked_array.SetValue(i, vd, out _);
                }
                locked_array.Dispose();


                LcUExOptionSet multi_array = new LcUExOptionSet();
                testdir.DefineSet("multi_array", multi_array);
                multi_array.SetMyFlags(LcUOptionSetMyFlag.eARRAY);

                // Each element is a subset named by its index "0" to "30". floaty is i / 2 (for
                // example, 1.5 when i is 3), the named constant cycles through 0 to 3, and
                // checkbox is true for odd i.
                for (int i = 0; i < 31; i++)
                {
                    LcUExOptionSet set = new LcUExOptionSet();
                    set.DefineFloat("floaty", ((double)i) / 2.0);
                    NamedConstant named_constant = new NamedConstant(
                      i % 4, "lcodpdbx0_render_type");
                    set.DefineName("name", named_constant);
                    set.DefineBoolean("checkbox", (i % 2) == 1);
                    multi_array.DefineSet(i.ToString(), set);
                }
                multi_array.Dispose();


                LcUExOptionSet complex = new LcUExOptionSet();
                testdir.DefineSet("complex", complex);
                complex.SetMyFlags(LcUOptionSetMyFlag.eARRAY);

                // Five subsets. Names alternate smith for even i and jones for odd i. (i * 15347)
                // % 59 gives ages 0, 7, 14, 21 and 28, because 15347 % 59 is 7. Angles step down
                // from 90 to 70 in steps of 5, and ticky is true for even i.
                for (int i = 0; i < 5; i++)
                {
                    LcUExOptionSet set = new LcUExOptionSet();
                    set.DefineWideString("name", ((i & 1) == 0) ? "smith" : "jones");
                    set.DefineInt32("age", ((i * 15347) % 59));
                    set.DefineAngularFloat("angle", (90 - (i * 5)));
                    set.DefineBoolean("ticky", (i % 2) != 1);
                    complex.DefineSet(i.ToString(), set);
                }
                complex.Dispose();

                // Adds operation-specific option kinds, a find selection and an item path, plus an
                // Int32 defined through the base option-set type.
                LcOpOptionSet operation_options = new LcOpOptionSet();
                operation_options.DefineFindSelection("finder", new Selection());
                operation_options.DefineElementItemPath("path", new SavedItemReference());
                ((LcUExOptionSet)operation_options).DefineInt32("token_int", 20);
                testdir.DefineSet("LcOpOptionSet", operation_options);

                // Three variants of the "horizontal_set" layout. The first is defined with eNONE
                // and has grouped children. The second is grouped through DefineSet. The third is
                // grouped through SetMyFlags and adds another grouped level, all_wheels.
                LcUExOptionSet horizontal_wheels = new LcUExOptionSet();
                testdir.DefineSet("horizontal_sets", horizontal_wheels);

                LcUExOptionSet wheel_set = new LcUExOptionSet();
                horizontal_wheels.DefineSet("wheel_set", wheel_set, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "horizontal_set");
                LcUExOptionSet big_option = new LcUExOptionSet();
                big_option.DefineLinearFloat("linear", 0.5e3);
                big_option.DefineAngularFloat("angular", 180.0 * (Math.PI / 180));
                wheel_set.DefineSet("big_wheels", big_option, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                LcUExOptionSet small_option = new LcUExOptionSet();
                small_option.DefineLinearFloat("linear", 0.5e3);
                // A locked boolean sits beside an unlocked linear value in the same group.
                small_option.DefineBoolean("boolean", false, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eLOCKED);
                wheel_set.DefineSet("mini_wheels", small_option, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                big_option.Dispose();
                small_option.Dispose();

                LcUExOptionSet grouped_wheel_set = new LcUExOptionSet();
                horizontal_wheels.DefineSet("wheel_set_grouped", grouped_wheel_set, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED, "horizontal_set");
                LcUExOptionSet big_option_x = new LcUExOptionSet();
                big_option_x.DefineLinearFloat("linear", 0.5e3);
                big_option_x.DefineAngularFloat("angular", 180.0 * (Math.PI / 180));
                grouped_wheel_set.DefineSet("big_wheels_x", big_option_x, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                LcUExOptionSet small_option_x = new LcUExOptionSet();
                small_option_x.DefineLinearFloat("linear", 0.5e3);
                small_option_x.DefineBoolean("boolean", false, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eLOCKED);
                grouped_wheel_set.DefineSet("mini_wheels_x", small_option_x, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                big_option_x.Dispose();
                small_option_x.Dispose();

                LcUExOptionSet grouped_wheel_set_y = new LcUExOptionSet();
                horizontal_wheels.DefineSet("wheel_set_y", grouped_wheel_set_y, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eNONE, "horizontal_set");
                grouped_wheel_set_y.SetMyFlags(LcUOptionSetMyFlag.eGROUPED);
                grouped_wheel_set_y.DefineLinearFloat("linear", 0.5e3);
                LcUExOptionSet wheels2 = new LcUExOptionSet();
                grouped_wheel_set_y.DefineSet("all_wheels", wheels2, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                LcUExOptionSet big_wheels_y = new LcUExOptionSet();
                // A longer member name sits among the same kinds of entries as the other variants.
                big_wheels_y.DefineLinearFloat("linear long text", 0.5e3);
                big_wheels_y.DefineAngularFloat("angular", 180.0 * (Math.PI / 180));
                wheels2.DefineSet("big_wheels_y", big_wheels_y, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                LcUExOptionSet mini_wheels_y = new LcUExOptionSet();
                mini_wheels_y.DefineLinearFloat("linear", 0.5e3);
                mini_wheels_y.DefineBoolean("boolean", false, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eLOCKED);
                wheels2.DefineSet("mini_wheels_y", mini_wheels_y, LcUOptionSetProfile.eANY, LcUOptionSetFlag.eGROUPED);
                big_wheels_y.Dispose();
                mini_wheels_y.Dispose();

                ((LcUOptionSet)testdir).Dispose();
            }
        }


    }
}
