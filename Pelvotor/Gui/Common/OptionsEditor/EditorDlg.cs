/*
 * Hosts an options editor that shows either a tree of option sets beside a page pane or a single
 * page for one root set. Selecting a tree node first validates and applies pending edits through
 * the ChangeManager, then builds or reuses a page control cached by the option's fully qualified
 * name. The ChangeManager's update callback only flags that a refresh is due, and OnIdleEvent does
 * the work later. That idle handler rebuilds pages when the profile or internal-name display
 * changes, and restores the previously selected node and option. The last selection and expanded
 * nodes are kept in static fields, so a later EditorDlg instance can reopen where the last one
 * closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
using Autodesk.Pelvotor.Gui;
using Application = Autodesk.Pelvotor.Api.Application;
 
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	using PelvoTor.clr;
	#region EditorDlg

	public class EditorDlg : LogContainer, IDisposable
	{
		/// <summary>
		/// The eADVANCED_OPTIONS flag switches the ChangeManager into advanced mode. The eNO_TREE
		/// flag asks for a single page, but it is honoured only when the root set exists and has
		/// options for the current profile.
		/// </summary>
		public EditorDlg(string root, ControlFactory factory, EditFlags flags, OptionRoot optRoot, UpdateKernelHook updateKernelHook)
		{
			Name = "EditorDialog";

			m_factory = factory;
			m_update_kernel_hook = updateKernelHook;

			m_root = root;

			// An explicit root clears the remembered path and option from an earlier dialog, so
			// OnIdleEvent does not restore that old selection over the requested start.
			if (root != null)
			{
				m_prev_path = null;
				m_prev_option = null;
			}

			// Initialize the showing of internal names
			m_last_show_internal_names = InternalNameSettings.ShowInternalNames;

			m_option_root = optRoot;

			m_change_manager = new ChangeManager(optRoot);
			m_change_manager.IsAdvanced = (flags & EditFlags.eADVANCED_OPTIONS) != 0;
			m_last_profile = m_change_manager.CurrentProfile;

			// For a mapped root whose global set has nothing for this profile, the local root
			// falls back to the global set's own name. The m_root field keeps the caller's value.
			if (optRoot.IsMapped)
			{
				using (LcUOptionLock olock = new LcUOptionLock())
				{
					LcUOptionSet global_root = optRoot.Root(olock);

					if (!global_root.HasSubOptionsForProfile(m_last_profile))
						root = global_root.GetMyName();
				}
			}

			bool single_page = (flags & EditFlags.eNO_TREE) != 0;
			if (!string.IsNullOrEmpty(root))
			{
				using (LcUOptionLock olock = new LcUOptionLock())
				{
					LcUOptionSet root_option_set = optRoot.Root(olock).GetSubOptions(root);
					single_page = root_option_set != null && single_page && root_option_set.HasOptionsForProfile(m_last_profile);
				}
			}

			// The startup option is built from m_root, not the fallback, and is selected only when
			// LoadStartOption is called.
			m_startup_option = null; 
			if(!single_page)
			{
				m_tree = new OptionTreeControl(m_change_manager, m_factory, "", optRoot);
				AddControl(m_tree);

				m_tree.NodeSelected += OptionsEditor_NodeSelected;
				m_tree.BeforeSelect += OptionsEditor_BeforeSelect;

				if (!string.IsNullOrEmpty(m_root))
					m_startup_option = Option.CreateHandle(m_root, optRoot);
				
				// The expanded nodes come from PersistTree in a previous instance, because the
				// field is static.
				if (m_prev_expanded_nodes != null)
					m_tree.ExpandNodes(m_prev_expanded_nodes, null);
			}
			else
			{
				m_single_root_option = Option.CreateHandle(root, optRoot);
			}

			// Changes do not redraw immediately: the callback only sets m_needs_refresh, and
			// TryRefresh acts on it during idle.
			m_change_manager.SetUpdateCallback(UpdateControlPane);
			CreateLayout();

			// Garbage-collects the registry option sets under the global root once the window
			// handle is gone.
			HandleDestroyed += EditorDlg_HandleDestroyed;
		}

		/// <summary>
		/// In single-page mode m_startup_option stays null, so this does nothing.
		/// </summary>
		public void LoadStartOption()
		{
			if (m_startup_option != null)
			{
				m_tree.SelectedOption = m_startup_option;
			}
		}

		/// <summary>
		/// Saves into static fields for the next instance and clears m_has_persisted's opposite
		/// state, so OnIdleEvent will not redo the restore. Without a tree it does nothing.
		/// </summary>
		public void PersistTree()
		{
			if (m_tree != null)
			{
				m_prev_path = m_tree.SelectedOption;
				m_prev_option = m_change_manager.SelectedOption;
				m_prev_expanded_nodes = m_tree.ExpandedNodes();
				m_has_persisted = true;
			}
		}

		public bool HasTree { get { return m_single_root_option == null; } }

		/// <summary>
		/// Builds a separate tree that shows data and mirrors the editor's expanded nodes. It
		/// reuses the previous export selection and writes the chosen sets to an XML file.
		/// </summary>
		public void DoExport()
		{
			/* export the current path by default, since importing only affects
			 * its location in the option tree */
			Option current_path = m_control_root != null ? m_control_root.Option : null;
			OptionTreeControl export_tree;
			export_tree = new OptionTreeControl(m_change_manager, m_factory, "", m_option_root);
			export_tree.ShowData = true;
			export_tree.Create();
			export_tree.ExpandNodes(m_tree.ExpandedNodes(), null);

			ExportDialog dlg = null;

			using (new WaitCursor())
			{
				dlg = new ExportDialog(current_path, export_tree);
				dlg.SelectedPaths = m_export_prev_selection;
			}

			if (dlg.ShowModal() == NWDialogResult.OK)
			{
				LcUExOptionSet xml_options = dlg.SelectionToSet();
				m_export_prev_selection = dlg.SelectedPaths;

				if (xml_options != null)
				{
					SaveFileDialog save_dlg = new SaveFileDialog();
					save_dlg.Filter = Application.Resources.GetStringSafe("RoamerGui_OptionsXMLFilter");

					if (AbortOnException.CallFunc(save_dlg.ShowDialog) == DialogResult.OK)
					{
						LcOpRegistry.SaveXMLOptions(xml_options, save_dlg.FileName);
						// After a successful save, the lock-change flag is cleared, so OkClicked
						// no longer warns about modified locks.
						m_change_manager.ModifiedLocks = false;
					}
				}
			}
		}

		/// <summary>
		/// In tree mode the page pane starts empty and is filled on node selection. In single-page
		/// mode the page is built immediately.
		/// </summary>
		private void CreateLayout()
		{
			m_main_panel = new LogControlHolder();
			AddControl(m_main_panel);
			m_main_panel.AutoScroll = true;

			if (HasTree)
			{
				ISplitLayout hlayout = Layout.AddSplitPanel(NWOrientation.Horizontal, SplitPane.Pane1, false);
				hlayout.LayoutProperties.Dock = DockPosition.Fill;
				hlayout.Pane1.AddControl(m_tree).LayoutProperties.Dock = DockPosition.Fill;
				hlayout.Pane2.AddControl(m_main_panel).LayoutProperties.Dock = DockPosition.Fill;
			}
			else
			{
				Layout.AddControl(m_main_panel).LayoutProperties.Dock = DockPosition.Fill;
				MakePathPage(m_single_root_option);
			}
		}

		private void EditorDlg_HandleDestroyed(object sender, EventArgs e)
		{
			using (LcUOptionLock olock = new LcUOptionLock())
			{
				LcURegistryOptionSet.GarbageCollectAll(LcUOption.GetRoot(olock));
			}
		}

		/// <summary>
		/// Vetoes the tree's selection change when pending edits cannot be applied, keeping the
		/// user on the current page.
		/// </summary>
		public void OptionsEditor_BeforeSelect(Object sender, CancelEventArgs args)
		{
			args.Cancel = !TryApplyChanges();
		}

		/// <summary>
		/// The sender is the selected tree node's data. A null sender drops the page reference but
		/// leaves the panel's current child in place.
		/// </summary>
		public void OptionsEditor_NodeSelected(Object sender, EventArgs e)
		{
			using (new WaitCursor())
			{
				if (sender == null)
				{
					m_control_root = null;
				}
				else
				{
					NWTreeNodeData<Option> node = (NWTreeNodeData<Option>)sender;
					Option opt = node.Data;

					MakePathPage(opt);
				}

				m_change_manager.SelectedOption = SelectedOption();
			}
		}

		public void HelpClicked(Object sender, CancelEventArgs e)
		{
			bool url_displayed = DisplayHelpForPage();

			// Setting Cancel when help was shown stops any further default help handling by the
			// caller.
			e.Cancel = url_displayed;
		}

		/// <summary>
		/// Per-option help takes priority. The general editor help topic is shown only when none
		/// was displayed.
		/// </summary>
		public bool DisplayHelpForPage()
		{
			bool url_displayed = m_change_manager.DisplayPerOptionHelp();
			if (url_displayed)
				return true;

			return NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "dlg_OPTIONS_EDITOR");
		}

		/// <summary>
		/// Order matters: edits are validated and applied first, then the user confirms any lock
		/// changes, then the restart warning is shown, and the tree is persisted last. A failure at
		/// either of the first two steps cancels the close.
		/// </summary>
		public void OkClicked(Object sender, CancelEventArgs e)
		{
			if (!TryApplyChanges())
			{
				e.Cancel = true;
				return;
			}

			if (m_change_manager.ModifiedLocks)
			{
				NWDialogResult result = NWMessageBox.Show(Application.Resources.GetStringSafe("OptionsEditor_LocksChangedWarning"),
				                                        DialogButtons.OKCancel);
				if (result == NWDialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
			}

			m_change_manager.ShowRestartWarning();

			PersistTree();
		}

		/// <summary>
		/// Pending edits are discarded, but the tree position is still remembered for the next
		/// instance.
		/// </summary>
		public void CancelClicked(Object sender, EventArgs e)
		{
			m_change_manager.DiscardChanges();
			PersistTree();
		}

		/// <summary>
		/// Polled on idle and handles three cases. On a profile, internal-name or RefreshTree
		/// change, the cache is dropped and the page and tree are rebuilt; m_has_persisted is then
		/// reset, so the next idle call restores m_prev_path. If that has not happened yet, it
		/// reselects the remembered node. Otherwise it forwards idle updates to the current page.
		/// </summary>
		public void OnIdleEvent()
		{
			NWHelp.IgnoreHelpRequest = false;

			LcUOptionSetProfile new_profile = m_change_manager.CurrentProfile;
			InternalNameSettings.Names new_show_internal_names = InternalNameSettings.ShowInternalNames;

			if (new_profile != m_last_profile || new_show_internal_names != m_last_show_internal_names || m_refresh_tree == true)
			{
				m_control_root = null;
				m_path_pages.Clear();
				MakePathPage(SelectedOption());
				m_last_profile = new_profile;
				m_last_show_internal_names = new_show_internal_names;
				PersistTree();
				if (m_tree != null)
					m_tree.Create();
				m_has_persisted = false;
				m_refresh_tree = false;
			}
			else if (!m_has_persisted)
			{
				// Try to reopen the node we were at when this dialog was open
				if (m_prev_path != null)
				{
					if (new_profile != LcUOptionSetProfile.NONE)
					{
						using (LcUOptionLock olock = new LcUOptionLock())
						{
							// Climbs towards the root until it reaches a data option or a set with
							// options for the new profile. For example, a set hidden in the new
							// profile is replaced by its nearest visible ancestor, or by null.
							while (!m_prev_path.IsData() && !m_prev_path.GetAsSet(olock).HasOptionsForProfile(new_profile))
							{
								m_prev_path = m_prev_path.GetParentOption();
								
								if (m_prev_path == null)
									break;
							}
						}
					}

					m_tree.SelectedOption = m_prev_path;
					// The restore is cleared after one use, so later idle calls fall through to
					// the page-update branch.
					m_prev_path = null;
					m_prev_expanded_nodes = null;
				}
				// Deal with control changes that need to propagate to other controls
				else if (m_control_root != null)
				{
					if (m_prev_option != null)
					{
						// The remembered option is applied to the page only once after it is
						// rebuilt.
						m_control_root.TrySelectOption(m_prev_option);
						m_prev_option = null;
					}

					m_control_root.IdleUpdate();
					TryRefresh();
				}
			}
		}

		public ControlHandle CurrentPage { get { return m_control_root; } }

		public void RefreshTree()
		{
			m_refresh_tree = true;
		}

		private void UpdateControlPane()
		{
			if (m_update_kernel_hook != null)
				m_update_kernel_hook();

			m_needs_refresh = true;
		}

		/// <summary>
		/// Rebuilds the current page's controls only when a change callback has fired since the
		/// last refresh.
		/// </summary>
		private void TryRefresh()
		{
			if (m_needs_refresh && m_control_root != null)
			{
				using (CreateSettings settings = new CreateSettings(m_factory, this, m_change_manager, Advanced_Clicked))
				{
					RefreshState state = new RefreshState();
					m_control_root.Refresh(settings, state);
				}

				m_needs_refresh = false;
			}
		}

		/// <summary>
		/// The focused control is committed first, because its uncommitted text may be the only
		/// invalid value. If errors remain, OK discards the changes under the selected tree node
		/// and Cancel returns false. Changes are applied only when nothing invalid is left after
		/// that, otherwise it returns false.
		/// </summary>
		private bool TryApplyChanges()
		{
			IFocusedControl focus = m_change_manager.GetFocus();
			if (focus != null)
				m_change_manager.SetIsInvalid(focus as ControlHandle, !(focus.CommitSelection()));

			int error_count = m_change_manager.NumInvalid;
			if (error_count != 0)
			{
				Option current_node = ((NWTreeNodeData<Option>)m_tree.SelectedNode).Data;

				string message = Application.Resources.GetStringSafe("RoamerGUI_OptionsHaveErrorsPage{0}");
				message = string.Format(message, m_change_manager.InvalidControlList);

				if (NWMessageBox.Show(message, DialogButtons.OKCancel) == NWDialogResult.OK)
				{
					using (LcUOptionLock olock = new LcUOptionLock())
					{
						m_change_manager.DiscardChangesTo(current_node.GetFullyQualifiedName(olock));
					}
				}
				else
					return false;
			}

			if (m_change_manager.NumInvalid == 0) 
				m_change_manager.ApplyChanges();
			else
				return false;

			return true;
		}

		public ControlFactory Factory { get { return m_factory; } }

		/// <summary>
		/// Pages are cached by fully qualified name, so revisiting a node reuses its control and
		/// any state it holds. A null option empties the pane.
		/// </summary>
		private void MakePathPage(Option opt)
		{
			m_control_root = null;

			if (opt != null)
			{
				// try to reuse any previously created page in case we have
				// a custom control that needs to persist for some reason
				using (CreateSettings create_settings = new CreateSettings(m_factory, null, m_change_manager, Advanced_Clicked))
				{
					string fqn = opt.GetFullyQualifiedName(create_settings.Lock);
					if (!m_path_pages.TryGetValue(fqn, out m_control_root))
					{
						m_control_root = create_settings.CreateControl(opt, ControlFactory.eLevel.eTOP_LEVEL);
						m_path_pages.Add(fqn, m_control_root);
					}

					if (m_control_root != null)
						m_control_root.Refresh(create_settings, null);

					// The panel receives either the bare page control or that control wrapped with
					// Advanced or Defaults buttons.
					LogControl selected = TryMakeOptionalButtons(m_control_root, opt, null, create_settings.Lock);
					m_main_panel.ChildControl = selected;
				}
			}
			else
				m_main_panel.ChildControl = null;
		}

		private Option SelectedOption()
		{
			if (m_single_root_option != null)
				return m_single_root_option;

			return (m_tree.SelectedOption);
		}

		/// <summary>
		/// A container with a right-to-left button row is always built. It is returned only if at
		/// least one button was added; with no buttons the bare control is returned instead.
		/// </summary>
		private LogControl TryMakeOptionalButtons(ControlHandle handle, Option opt, ILogicalContainer parent, LcUOptionLock olock)
		{
			if (handle == null)
				return null;

			LogContainer container = new LogContainer();
			if (parent != null)
				parent.AddControl(container);

			container.Layout.AddControl(handle.Control).LayoutProperties.Dock = DockPosition.Fill;
			IControlLayout bottom_layout = container.Layout.AddFlowPanel(LayoutDirection.RightToLeft, false);
			bottom_layout.LayoutProperties.Dock = DockPosition.Bottom;

			int num_buttons = 0;
			LcUOptionSet this_set = opt.GetAsSet(olock);
			if (this_set != null)
			{
				LcUOptionSetMyFlag flags = this_set.GetMyFlags();
				if ((flags & LcUOptionSetMyFlag.ADVANCED_OPTION) != 0)
				{
					// The Advanced button appears only for sets carrying the ADVANCED_OPTION flag.
					LogButton adv_button = AddButton(bottom_layout, "RoamerGui_OptionsAdvanced");
					adv_button.Clicked += Advanced_Clicked;
					container.AddControl(adv_button);
					num_buttons++;
				}

				string fqn = opt.GetFullyQualifiedName(olock);
				if (fqn != null && LcUOption.HasDefaults(fqn))
				{
					LogButton def_button = AddButton(bottom_layout, "RoamerGui_OptionsDefaults");
					def_button.Clicked += Defaults_Clicked;
					def_button.ToolTip = Application.Resources.GetStringSafe("OptionsEditor_Defaults");
					container.AddControl(def_button);
					num_buttons++;
				}
			}

			if (num_buttons == 0)
				return handle.Control;

			container.AddControl(handle.Control);
			return container;
		}

		private LogButton AddButton(IControlLayout layout, string trans_text)
		{
			LogButton button = new LogButton();
			string text = Application.Resources.GetStringSafe(trans_text);
			button.Text = text;
			layout.AddControl(button);
			return button;
		}

		/// <summary>
		/// Runs the selected set's custom option action. It does nothing when there is no selection
		/// or the option is not a set.
		/// </summary>
		private void Advanced_Clicked(object sender, EventArgs e)
		{
			Option sel_opt = SelectedOption();
			if (sel_opt == null)
				return;

			using (LcUOptionLock olock = new LcUOptionLock())
			{
				LcUOptionSet set = sel_opt.GetAsSet(olock);
				if (set != null)
					set.DoCustomOption();
			}
		}

		private void Defaults_Clicked(object sender, EventArgs e)
		{
			string message = Application.Resources.GetStringSafe("RoamerGui_OptionsDefaultsWarning");
			if (NWMessageBox.Show(message, string.Empty, DialogButtons.OKCancel) == NWDialogResult.OK)
			{
				// The tree's selected node, or the single root option when there is no tree.
				Option sel_opt = SelectedOption();
				using (LcUOptionLock olock = new LcUOptionLock())
				{
					string fqn = sel_opt.GetFullyQualifiedName(olock);
					LcUOption.ResetToDefaults(fqn);
					// The cached page is dropped so MakePathPage creates a fresh control showing
					// the reset values instead of the stale one.
					m_path_pages.Remove(fqn);

					// Pending edits under this path are discarded as well, so they are not applied
					// over the defaults later.
					m_change_manager.DiscardChangesTo(fqn);
					MakePathPage(sel_opt);
				}
			}
		}

		public OptionTreeControl OptionsTree { get { return m_tree; } }

		public delegate void RegisterCustomControlsHook(ControlFactory factory);
		public delegate void UpdateKernelHook();

		private ControlFactory m_factory;
		private ChangeManager m_change_manager;

		private OptionRoot m_option_root;
		private OptionTreeControl m_tree;
		private LogControlHolder m_main_panel;

		private ControlHandle m_control_root;
		private string m_root;

		/// <summary>
		/// Keyed by fully qualified option name. OnIdleEvent clears it on a rebuild, and
		/// Defaults_Clicked removes a single entry.
		/// </summary>
		private Dictionary<string, ControlHandle> m_path_pages = new Dictionary<string, ControlHandle>();

		private LcUOptionSetProfile m_last_profile;
		private InternalNameSettings.Names m_last_show_internal_names;

		private Option m_single_root_option;

		private UpdateKernelHook m_update_kernel_hook;

		/// <summary>
		/// Remembers the last export selection for the next DoExport call in this instance.
		/// </summary>
		private Dictionary<Option, string> m_export_prev_selection;

		/// <summary>
		/// Set by UpdateControlPane and cleared by TryRefresh.
		/// </summary>
		private bool m_needs_refresh;
		/// <summary>
		/// While false, OnIdleEvent tries to restore the remembered node instead of updating the
		/// page.
		/// </summary>
		private bool m_has_persisted;
		private bool m_refresh_tree;

		/// <summary>
		/// These are static, so every EditorDlg instance shares the last persisted tree state.
		/// </summary>
		private static Dictionary<Option, string> m_prev_expanded_nodes;
		private static Option m_prev_path;
		private static Option m_prev_option;

		private Option m_startup_option;
	}

	#endregion
}
