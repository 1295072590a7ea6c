/*
 * Builds and shows an options editor dialog over a tree of option sets, plus a helper that loads
 * options from a file and a group-box control for one option set. The static CreateDlg overloads
 * set the global lock mode, build a control factory with custom controls registered, and wrap an
 * EditorDlg in the dialog before loading its start option. The set-based overload first walks
 * parent links to find out whether the set sits under the kernel root, in which case it opens by
 * path. The dialog passes its buttons, menu commands, idle ticks and help to the wrapped
 * EditorDlg; import merges a file into the kernel root and then refreshes the tree.
 */
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	public class OptionsEditorDlg : LogDialog
	{
		/// <summary>
		/// Set once in the constructor and never replaced; every button, command, idle and help
		/// handler below forwards to it, and Factory reads through it.
		/// </summary>
		private EditorDlg m_dlg;
		
#region Static functions
		/// <summary>
		/// Takes and at once releases an option lock, then opens at the empty path through the path
		/// overload.
		/// </summary>
		public static OptionsEditorDlg CreateDlg(IDialogParent parent,
												 EditFlags flags,
												 PelvoTor.CommonGUI.OptionsEditor.EditorDlg.UpdateKernelHook updateKernelHook)
		{
			using (new PelvoTor.clr.LcUOptionLock())
			{
			}
			return CreateDlg("", parent, flags, updateKernelHook);
		}
		
		/// <summary>
		/// Option.IgnoreLocks is static and is rewritten from flags on each call of this overload,
		/// so the most recent dialog built this way decides it for all.
		/// </summary>
		public static OptionsEditorDlg CreateDlg(string path, IDialogParent parent, EditFlags flags,
												 EditorDlg.UpdateKernelHook updateKernelHook)
		{
			using (new NWWaitCursor())
			{
				Option.IgnoreLocks = (flags & EditFlags.eIGNORE_LOCKS) != 0;
				ControlFactory factory = Initialise();
				// The root is built from null, whereas the set-based overload wraps the set it was
				// given.
				EditorDlg editor_dlg = new EditorDlg(path, factory, flags, new OptionRoot(null), updateKernelHook);
				OptionsEditorDlg dlg = new OptionsEditorDlg(editor_dlg, parent, flags);
				// Runs only after the dialog constructor has wired the buttons and called
				// InitializeDialog.
				editor_dlg.LoadStartOption();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
				return dlg;
			}
		}
		
		/// <summary>
		/// Builds a path by walking up from rootSet: each parent's name is combined with the path
		/// so far through Option.MakeFullPath, parent name first. For example, a set "c" whose
		/// parent "b" hangs off the kernel root gives "c" and then MakeFullPath("b", "c"). The walk
		/// falls through to the standalone case on an unnamed set or a missing parent.
		/// </summary>
		public static OptionsEditorDlg CreateDlg(IDialogParent dlgParent,
												 LcUOptionSet rootSet,
												 EditorDlg.UpdateKernelHook updateKernelHook,
												 EditFlags flags)
		{
			NWWaitCursor wait_cursor = new NWWaitCursor();
			string path = "";
			using (LcUOptionLock lock_ci = new LcUOptionLock())
			{
				LcUOptionSet my_root = LcUOption.GetRoot(lock_ci);
				// Sets are matched by native handle, not by wrapper reference, since GetParent may
				// return a new wrapper each time.
				System.IntPtr root_handle = my_root.Handle;
				LcUOptionSet option = rootSet;
				while (true)
				{
					string my_name = option.GetMyName();
					if (string.IsNullOrEmpty(my_name))
					{
						break;
					}
					
					if (string.IsNullOrEmpty(path))
					{
						path = my_name;
					}
					else
					{
						path = Option.MakeFullPath(my_name, path);
					}
					
					LcUOptionSet parent = option.GetParent();
					if (parent == null)
					{
						break;
					}
					
					// The kernel-root branch opens with EditFlags.eNONE rather than flags, which
					// also clears Option.IgnoreLocks.
					if (parent.Handle == root_handle)
					{
						// This path is contained by the current root - open a new window
						// on this option as seen from the kernel's root
						OptionsEditorDlg dlg = OptionsEditorDlg.CreateDlg(path, dlgParent, EditFlags.eNONE, updateKernelHook);
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
						return dlg;
					}
					
					option = parent;
				}
			}
			
			// This path is outside kernel's root (or - more likely - it's not part of the
			// kernel at all) - open a window with this root
			{
				// The standalone case treats rootSet itself as the root and opens at the empty
				// path, so the editor starts at the top of that set.
				OptionRoot normalised_root = new OptionRoot(rootSet);
				
				EditorDlg editor_dlg = new EditorDlg("", 
				                                     Initialise(), 
				                                     EditFlags.eNONE, 
				                                     normalised_root, 
				                                     updateKernelHook);
				// Disposed before the dialog is built, so the cursor returns to normal before the
				// dialog appears.
				wait_cursor.Dispose();
				
				{
					OptionsEditorDlg dlg = new OptionsEditorDlg(editor_dlg, dlgParent, flags);
					editor_dlg.LoadStartOption();
					return dlg;
				}
			}
		}
#endregion
		
		/// <summary>
		/// Return the control factory being used to manage this dialog's controls
		/// </summary>
		public ControlFactory Factory
		{
			// Returns the factory created by Initialise for this dialog.
			get { return m_dlg.Factory; }
		}
		
#region Private functions
		/// <summary>
		/// Wires Help, OK and Cancel to the EditorDlg handlers, adds an extra left-hand button
		/// column, registers commands and loads the command file if there is one. InitializeDialog
		/// comes last, after all controls and the command file are in place.
		/// </summary>
		private OptionsEditorDlg(EditorDlg dlg, IDialogParent parent, EditFlags flags)
			: base(dlg, DialogButtons.eOKCANCEL, "", "RoamerGUI_OptionsDialog", parent)
		{
			Title = NWString.GetResString("RoamerGUI_OptionsDlgTitle");
			AutoSize = false;
			Size = new System.Drawing.Size(500, 350);
			
			HelpClicked +=  new System.ComponentModel.CancelEventHandler(dlg.HelpClicked);
			OKClicked += new System.ComponentModel.CancelEventHandler(dlg.OkClicked);
			CancelClicked += new System.ComponentModel.CancelEventHandler(dlg.CancelClicked);
			m_dlg = dlg;
			
			// This one is a bit messy. We need another set of buttons on the left hand side, so we have a new
			// button container and a new layout, so we can insert it below the button column that the base
			// class has created and, more confusingly, above the dialog's body (eek!)
			LogContainer lhs_button_container = new LogContainer();
			// The flow runs top to bottom, so the buttons stack in the order they are added:
			// Export above Import.
			IControlLayout lhs_button_layout = lhs_button_container.Layout.AddFlowPanel(LayoutDirection.eTOP_TO_BOTTOM, false);
			LogButton export_button = AddExtraButton("RoamerGUI_FileDialogExport", "OptionsEditor_ExportTooltip", 
			                                         lhs_button_container, lhs_button_layout);
			export_button.Clicked += new System.EventHandler(Export_Clicked);
			
			LogButton import_button = AddExtraButton("RoamerGUI_FileDialogImport", "OptionsEditor_ImportTooltip", 
			                                         lhs_button_container, lhs_button_layout);
			import_button.Clicked += new System.EventHandler(Import_Clicked);
			
			// Places the new column below the base class's button column.
			InsertButtonRowControl(lhs_button_container);
			
			CommandHandlers.AddHandler(new ExampleHandlerClass());
			string command_xml;
			// If the data file is missing, CommandFile stays unset and the dialog is still
			// initialised.
			if (LcUResource.FindDataFile(DisplaySettings.LayoutSubDir, "OptionsEditorCommands.xml", out command_xml))
			{
				CommandFile = command_xml;
			}
			InitializeDialog();
		}
#endregion

#region Commands
		/// <summary>
		/// Menu commands go to the same handlers as the buttons; the null event args are never read
		/// there.
		/// </summary>
		public void OptionsEditor_Import_OnCmd(ICommand command)
		{
			Import_Clicked(this, null);	
		}
		
		/// <summary>
		/// Does nothing, so the command's state is left as it is.
		/// </summary>
		public void OptionsEditor_Import_OnCmdUI(ICommand command)
		{
			// This is always enabled
		}

		public void OptionsEditor_Export_OnCmd(ICommand command)
		{
			Export_Clicked(this, null);	
		}
		
		public void OptionsEditor_Export_OnCmdUI(ICommand command)
		{
			// Forced visible on every UI update.
			command.Visible = true;
		}
		
		/// <summary>
		/// Reads the selected option's internal name while holding a lock and disables
		/// ShowInternalNames when it starts with "p" in either case, as in "Pfoo". Otherwise the
		/// command is enabled. If the command is not registered, it is skipped.
		/// </summary>
		public void OptionsEditor_ContextMenu_OnPopup(ICommand popup)
		{
			// Disable the internal names command if the selected item's internal name starts with "p"
			Option opt = m_dlg.OptionsTree.SelectedOption;
			using (LcUOptionLock lock_it = new LcUOptionLock())
			{
				if (opt.GetInternalName(lock_it).StartsWith("p", System.StringComparison.OrdinalIgnoreCase))
				{
					ICommand command = CommandManager.GetCommand("OptionsEditor_ShowInternalNames");
					if (command != null)
						command.Enabled = false;
				}
				else
				{
					ICommand command = CommandManager.GetCommand("OptionsEditor_ShowInternalNames");
					if (command != null)
						command.Enabled = true;
				}
			}
		}
#endregion
		
#region Callbacks and virtuals
		private void Export_Clicked(object sender, System.EventArgs e)
		{
			m_dlg.DoExport();
		}

		/// <summary>
		/// A null result means the file dialog was cancelled or the load failed; ImportDialog has
		/// already shown a message for a failure. A loaded set is merged into the kernel root from
		/// LcUOption.GetRoot, not into the editor's OptionRoot. The tree refresh runs after the
		/// lock is released.
		/// </summary>
		private void Import_Clicked(object sender, System.EventArgs e)
		{
			LcUOptionSet imported = ImportDialog.Load();
			if (imported != null)
			{
				using (PelvoTor.clr.LcUOptionLock lock_it = new LcUOptionLock())
				{
					LcUOption.GetRoot(lock_it).Unite(imported);
				}
				m_dlg.RefreshTree();
			}
		}

		/// <summary>
		/// On each idle tick, OK is enabled only while EditorDlg.CanAccept holds; then EditorDlg
		/// does its own idle work.
		/// </summary>
		protected override void OnIdleEvent()
		{
			bool can_accept = m_dlg.CanAccept();
			ButtonSet[LogDialogButtons.ButtonID.eOK_BUTTON].Enabled = can_accept;
			m_dlg.OnIdleEvent();
		}

		/// <summary>
		/// Shows help for the EditorDlg's current page and returns true to the base dialog's help
		/// handling.
		/// </summary>
		protected override bool OverrideHelp()
		{
			m_dlg.DisplayHelpForPage();
			return true;
		}
#endregion
		
		/// <summary>
		/// Both arguments are resource keys. An empty or null tooltip key leaves the tooltip unset.
		/// The button is added to the container and to the layout; the layout decides where it
		/// sits.
		/// </summary>
		private LogButton AddExtraButton(string title, string tooltip, LogContainer component, IControlLayout layout)
		{
			LogButton button = new LogButton();
			button.Text = NWString.GetResString(title);
			if (!string.IsNullOrEmpty(tooltip))
			{
				button.ToolTip = NWString.GetResString(tooltip);
			}
			component.AddControl(button);
			layout.AddControl(button);
			return button;
		}
			
		/// <summary>
		/// Called for each dialog created, so each dialog gets a new factory. InternalNameSettings
		/// is initialised before the custom controls are registered.
		/// </summary>
		private static ControlFactory Initialise()
		{
			InternalNameSettings.Initialise();
		
			ControlFactory factory = new ControlFactory();
			
			CustomControls.Register(factory);
				
			return factory;
		}
		
#region Test data
		/// <summary>
		/// Guards CreateTestData so the sample set is defined at most once per process.
		/// </summary>
		private static bool s_has_test_data;
		/// <summary>
		/// Defines a sample set "lcodwin.optionstest" holding one or more options of many value
		/// kinds: validated ranges, grouped sets, developer-profile items, typed editors and
		/// several arrays.
		/// </summary>
		private static void CreateTestData()
		{
			// Makes some test options
			if (s_has_test_data)
				return;
			
			using (new LcUOptionLock())
			{
				// Set before any definitions, so if a definition throws, a later call will not
				// retry.
				s_has_test_data = true;
				
				LcUExOptionSet root = new LcUExOptionSet();
				LcUOption.DefineSet("lcodwin.optionstest", root);
				
				root.DefineInt32("locked", 123);
				
				root.DefineLinearFloat("linear",  500.0);
				root.DefineAngularFloat("angular", 3.1415926535897931);
				root.SetUserFlags(0, LcUOptionSet.UserFlag.eHAS_INTERNAL_NAME);
				
				LcUExOptionSet grouped = new LcUExOptionSet();
				root.DefineSet("grouped", grouped, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eGROUP_WITH_NEXT);
				grouped.DefineInt32("x",  12);
				grouped.DefineInt32("y",  13);
				grouped.DefineInt32("z",  14);
				grouped.Dispose();
				
				// The default of 5 lies inside the 1 to 10 range.
				LcUOptionValidator range = new LcUOptInt32RangeValidator(1, 10);
				root.DefineInt32("range1to10",  5, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, null, range);
				
				LcUOptionValidator frange = new LcUOptFloatRangeValidator(-5.0, 5.0);
				root.DefineFloat("frange-5to5",  0.0, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                 null, frange);	
				
				root.DefineFloat("percentage", 0.5, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, "factor");
				
				root.DefineTime("time",  123450000);
				
				root.DefineWideString("filename",  @"C:\temp.txt", LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                      "filename");
				root.DefineWideString("directory",  @"C:\windows", LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                      "dirname");
				root.DefineWideString("newfile",  "", LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                      "savefilename");
				root.DefineWideString("directory list",  @"C:\temp;D:\depot", LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                      "dirlist");
	
				root.DefineAngularFloat("angle speed", 1.1, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                        "velocity");
				root.DefineLinearFloat("linear speed", 5000.9, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                       "velocity");
				root.DefineFloat("seconds", 60.0, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, 
				                 "seconds");
				
				LcUExOptionSet permissions = new LcUExOptionSet();
				root.DefineSet("permissions", permissions, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eGROUP_WITH_NEXT);
				permissions.DefineInt32("normal",  1000, LcUOptionSet.Profile.eNORMAL);
				// With the eDEVELOPER profile, this value differs from its sibling only by
				// profile.
				permissions.DefineInt32("hidden",  4000, LcUOptionSet.Profile.eDEVELOPER);
				permissions.SetMyFlags(LcUOptionSet.MyFlag.eOPTIONS_EDITOR_DEVELOPER_MODE);
				
				LcUExOptionSet vector = new LcUExOptionSet();
				vector.DefineLinearFloat("x",  1.0);
				vector.DefineLinearFloat("y",  -5.0);
				vector.DefineLinearFloat("z",  20.0);
				root.DefineSet("vector", vector, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, "point3d");
				
				LcUExOptionSet color = new LcUExOptionSet();
				color.DefineFloat("red",  1.0);
				color.DefineFloat("green",  0.5);
				color.DefineFloat("blue",  0.5);
				root.DefineSet("color", color, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eGROUP_WITH_NEXT, "color");
				color.Dispose();
				
				LcUExOptionSet tree = new LcUExOptionSet();
				tree.DefineInt32("tree.blah.val1",  50);
				tree.DefineInt32("tree.blah.val2",  50);
				tree.DefineInt32("tree.subtree.xyz",  50);
				tree.DefineInt32("tree.subtree.subsubtree",  50);
				tree.DefineInt32("tree.another.val1",  50);
				tree.DefineInt32("tree.int",  50);
				root.DefineSet("tree", tree, LcUOptionSet.Profile.eNORMAL, LcUOptionSet.Flag.eINVALID_FLAG, "tree");
				tree.Dispose();
				
				LcUExOptionSet hidden_set = new LcUExOptionSet();
				root.DefineSet("hidden_set", hidden_set);
				hidden_set.DefineInt32("hidden_int",  -200, LcUOptionSet.Profile.eDEVELOPER);
				
				LcUExOptionSet manager_set = new LcUExOptionSet();
				root.DefineSet("manager_set", manager_set);
				manager_set.DefineFloat("manager_float",  -100000.0);
				
				LcUExOptionSet hidden_subset = new LcUExOptionSet();
				manager_set.DefineSet("hidden_subset", hidden_subset);
				hidden_subset.DefineWideString("hidden_string",  "blahdeblah", LcUOptionSet.Profile.eDEVELOPER);
				
				LcUExOptionSet int_array = new LcUExOptionSet();
				root.DefineSet("int_array", int_array);
				// An array set gets a template through AddOptionCopy before any ArrayInsert, and
				// then each inserted slot is given its value.
				int_array.SetMyFlags(LcUOptionSet.MyFlag.eCREATE_ARRAY);
				
				// Define the template for the array
				LcUOptionData int_data = new LcUOptionData();
				LcUData int_value = new LcUData();
				int_value.SetInt32(0);
				int_data.SetData(int_value);
				int_array.AddOptionCopy(int_data);
				
				// Slot i holds 1 << i, that is 1, 2, 4 up to 1073741824; stopping at 30 keeps
				// every value a positive Int32, since 1 << 31 is int.MinValue.
				for (int i = 0; i < 31; i++)
				{
					int n = 1 << i;
					int_array.ArrayInsert(i);
					LcUData value = new LcUData();
					value.SetInt32(n);
					string error;
					int_array.SetValue(i, value, out error);
				}
				int_array.Dispose();
				
				LcUExOptionSet bool_array = new LcUExOptionSet();
				root.DefineSet("bool_array", bool_array);
				bool_array.SetMyFlags(LcUOptionSet.MyFlag.eCREATE_ARRAY);
				
				// Define the template for the array
				LcUOptionData bool_data = new LcUOptionData();
				LcUData bool_value = new LcUData();
				bool_value.SetBoolean(false);
				bool_data.SetData(bool_value);
				bool_array.AddOptionCopy(bool_data);
				
				for (int i = 0; i < 31; i++)
				{
					bool_array.ArrayInsert(i);
					LcUData value = new LcUData();
					// True where i % 3 == 1, meaning i = 1, 4, 7 … 28, so 10 of the 31 slots.
					value.SetBoolean(i % 3 == 1);
					string error;
					bool_array.SetValue(i, value, out error);
				}
				bool_array.Dispose();
				
				LcUExOptionSet locked_array = new LcUExOptionSet();
				root.DefineSet("locked_array", locked_array);
				// Same template pattern with items locked on creation; of its 5 slots, 1 and 4 are
				// true.
				locked_array.SetMyFlags(LcUOptionSet.MyFlag.eCREATE_ARRAY | LcUOptionSet.MyFlag.eLOCK_ITEMS_ON_CREATION);
				
				// Define the template for the array
				LcUOptionData locked_data = new LcUOptionData();
				LcUData locked_value = new LcUData();
				locked_value.SetBoolean(false);
				locked_data.SetData(locked_value);
				locked_array.AddOptionCopy(locked_data);
				
				for (int i = 0; i < 5; i++)
				{
					locked_array.ArrayInsert(i);
					LcUData value = new LcUData();
					value.SetBoolean(i % 3 == 1);
					string error;
					locked_array.SetValue(i, value, out error);
				}
				locked_array.Dispose();
				
				LcUExOptionSet multi_array = new LcUExOptionSet();
				root.DefineSet("multi_array", multi_array);
				multi_array.SetMyFlags(LcUOptionSet.MyFlag.eCREATE_ARRAY);
				
				// Each element is a whole set named "0" to "30" with a float of i * 0.5, a name
				// whose suffix cycles through 0 to 3, and a checkbox true for odd i.
				for (int i = 0; i < 31; i++)
				{
					LcUExOptionSet item = new LcUExOptionSet();
					item.DefineFloat("floaty",  (double)i * 0.5);
					
					LcUName choices = new LcUName();
					
					choices.SetName("lcodpdbx0_render_type:" + (i%4).ToString());
					
					item.DefineName("name", choices);
					item.DefineBoolean("checkbox", i % 2 == 1);
					
					multi_array.DefineSet(i.ToString(), item);
				}
				multi_array.Dispose();
				
				LcUExOptionSet complex = new LcUExOptionSet();
				root.DefineSet("complex", complex);
				complex.SetMyFlags(LcUOptionSet.MyFlag.eCREATE_ARRAY);
				
				for (int i = 0; i < 5; i++)
				{
					LcUExOptionSet item = new LcUExOptionSet();
					
					item.DefineWideString("name",  (((i & 1) == 0) ? "smith" : "jones"));
					// Ages stay in 0 to 58; for example i = 1 gives 15347 % 59 = 7 and i = 2 gives
					// 30694 % 59 = 14.
					item.DefineInt32("age",  (int)((i * 15347) % 59));
					// Angles go 90, 85, 80, 75, 70; ticky is true for even i and the name
					// alternates between smith and jones.
					item.DefineAngularFloat("angle",  90.0 - (double)i * 5.0);
					item.DefineBoolean("ticky",  !(i % 2 == 1));
					
					complex.DefineSet(i.ToString(), item);
				}
				complex.Dispose();
				
				// Uses LcOpOptionSet rather than LcUExOptionSet so that it can define a find
				// selection and an element item path.
				LcOpOptionSet token_set = new LcOpOptionSet();
				token_set.DefineFindSelection("finder", new PelvoTor.clr.LcOpFindSelection());
				token_set.DefineElementItemPath("path", new PelvoTor.clr.LcOpElementItemPath());
				token_set.DefineInt32("token_int", 20);
				root.DefineSet("LcOpOptionSet", token_set);
				
				root.Dispose();
	
			}
		}
#endregion
	}
	
	public class ImportDialog
	{
		/// <summary>
		/// Returns null both when the user cancels and when LoadXMLOptions fails; only a failure
		/// shows a message, with the path formatted into it.
		/// </summary>
		public static LcUOptionSet Load()
		{
			LcUOptionSet loaded = null;
			System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			dlg.Filter = NWString.GetResString("RoamerGui_OptionsXMLFilter");
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string path = dlg.FileName;
				loaded = LcOpRegistry.LoadXMLOptions(path);
				if (loaded == null)
				{
					NWMessageBox.Show(string.Format(NWString.GetResString("RoamerGui_OptionsFailLoadConfig"), path));
				}
			}
			return loaded;
		}
	}
	
	/// <summary>
	/// Shows an option set in a group box titled with the set's user name, with a panel of the
	/// set's controls inside. Refresh and TrySelectOption forward to that panel.
	/// </summary>
	public class GroupControl : SetControlHandle<LogGroupBox>
	{
		/// <summary>
		/// Null only when CreatePanelHandle returned null; Create hands out no such instance.
		/// </summary>
		PanelHandle m_interior_panel;
		
		public static GroupControl Create(Option optSet, CreateSettings fromSettings)
		{
			GroupControl group = new GroupControl(optSet, fromSettings);
			// Returns null when the inner panel could not be built, so callers get no group rather
			// than an empty box.
			if (group.m_interior_panel != null)
			{
				return group;
			}
			
			return null;
		}

		public override void Refresh(CreateSettings settings,  RefreshState stateSettings)
		{
			m_interior_panel.Refresh(settings, stateSettings);
		}

		public override bool TrySelectOption(Option opt)
		{
			return m_interior_panel.TrySelectOption(opt);
		}
		
		private GroupControl (Option optSet, CreateSettings fromSettings)
			: base(optSet, fromSettings)
		{
			LogGroupBox box = MyControl;
			box.Text = optSet.GetUserName(fromSettings.Lock);
			
			// The derived settings point control creation into the box's contents and are disposed
			// once the panel exists.
			using (CreateSettings internal_settings = new CreateSettings(fromSettings, box.Contents))
			{
				m_interior_panel = PanelHandle.CreatePanelHandle(optSet, internal_settings, 
				                                                 PanelHandle.eSpacer.eDONT_ADD_SPACER);
			}
		}
	}
}
