/*
 * Fills the Import, Export and Tools menus with one dynamic command for each registered
 * export-type plugin whose capability bits match that menu, and runs the plugin the user chooses.
 * Each menu has a CmdUI and Popup handler pair that share a flag: CmdUI clears the dynamic items
 * once and raises the flag, and the next Popup rebuilds the items and lowers it. Activating an
 * item looks the plugin up again by its stored index and passes it to DoExport. DoExport runs
 * between BeginActive and EndActive: it gets a file name, calls Export and reports the status.
 */
using System;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui;
using PelvoTor.Gui.Command;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.ToolkitWrappers;
using PelvoTor.OdViewDll;
using PelvoTor.clr;

namespace PelvoTor.RoamerGUI
{

	public class ExportPluginCommands : NWCommandHandler
	{
		/*
		 * Adding the dynamic import and export plugins
		 */

		bool m_refresh_tools;
		/// <summary>
		/// Each flag is true while that menu's dynamic items have been cleared and not yet rebuilt;
		/// all start false, so the first CmdUI call does the clearing.
		/// </summary>
		bool m_refresh_imports;
		bool m_refresh_exports;

		public void RoamerGUI_ImportMenu_OnPopup(ICommand command)
		{
			if (m_refresh_imports)
			{
				IMenu menu = command as IMenu;
				// Import and Export items are inserted from position 0 of the menu.
				int index = 0;

				AddExportPlugins(menu, LcOpPluginEnum.Caps.ImportMenu, ref index);

				m_refresh_imports = false;
			}
		}

		public void RoamerGUI_ImportMenu_OnCmdUI(ICommand command)
		{
			// This acts only while the flag is down, so repeated CmdUI calls before the menu opens
			// clear the items just once.
			if (!m_refresh_imports)
			{
				IMenu menu = command as IMenu;
				menu.ClearDynamicItems();
				// The placeholder stands in for the plugin items until the next Popup rebuilds
				// them.
				menu.AddPlaceholder();

				m_refresh_imports = true;
			}
		}

		// The list of plugins changes very rarely.
		// We therefore only generate when the dialog is open.
		public void RoamerGUI_ExportMenu_OnPopup(ICommand command)
		{
			if (m_refresh_exports)
			{
				IMenu menu = command as IMenu;
				int index = 0;

				AddExportPlugins(menu, LcOpPluginEnum.Caps.ExportMenu, ref index);

				m_refresh_exports = false;
			}
		}

		public void RoamerGUI_ExportMenu_OnCmdUI(ICommand command)
		{
			if (!m_refresh_exports)
			{
				IMenu menu = command as IMenu;
				menu.ClearDynamicItems();
				menu.AddPlaceholder();

				m_refresh_exports = true;
			}
		}

		public void RoamerGUI_ToolsMenu_OnPopup(ICommand command)
		{
			if (m_refresh_tools)
			{
				IMenu menu = command as IMenu;
				// Tool items start at the index FindSeparator(0) returns, not at 0 as in the
				// Import and Export menus.
				int index = menu.FindSeparator(0);

				AddExportPlugins(menu, LcOpPluginEnum.Caps.EditMenu, ref index);

				m_refresh_tools = false;
			}
		}

		public void RoamerGUI_ToolsMenu_OnCmdUI(ICommand command)
		{
			if (!m_refresh_tools)
			{
				IMenu menu = command as IMenu;
				menu.ClearDynamicItems();
				m_refresh_tools = true;
			}
		}

		/// <summary>
		/// Rebuilds the popup's dynamic items in plugin-database order, giving an item only to
		/// Export-type plugins whose cap bits share a bit with caps. nextCommandPos moves on by one
		/// per inserted item, so the caller's index ends just past the last plugin item. If the
		/// menu is left empty, a placeholder is added.
		/// </summary>
		void AddExportPlugins(IMenu popup, LcOpPluginEnum.Caps caps, ref int nextCommandPos)
		{
			LcOwApplication app = LcOwApplication.Application();
			// Enabled state is checked against the first edit document, the same document DoExport
			// works on.
			LcOwDocument doc = app.EditDocuments().ItemAt(0);

			{
				popup.ClearDynamicItems();

				int nPlugins = LcOpDB.GetNumPlugins();
				for (int i = 0; i < nPlugins; ++i)
				{
					LcOpPlugin plugin = LcOpDB.GetPlugin(i);
					if (plugin.GetType() == LcOpPluginEnum.PluginType.Export &&
						(plugin.GetCapBits() & caps) != 0)
					{
						{
							LcOpExportPlugin exporter = plugin as LcOpExportPlugin;
							string userString = string.Empty;
							exporter.GetUserString(out userString);

							// The id joins the caps name and the database index, e.g. plugin 3
							// under ExportMenu gives "EXPORTPLUGIN_ExportMenu_3", so one plugin
							// gets a distinct id in each menu.
							string commandId = "EXPORTPLUGIN_" + caps + "_" + i;
							ICommand pluginCmd = popup.InsertDynamicItem(commandId, nextCommandPos);
							pluginCmd.Text = userString;
							// Caps and index are kept on the command so the Activated and help
							// handlers can fetch the plugin again from LcOpDB.
							pluginCmd.Data = new PluginData(caps, i);

							string info = string.Empty;
							HelpMFCIds helpId = HelpMFCIds.None;
							// Any caps value other than these three leaves helpId at None.
							switch (caps)
							{
								case LcOpPluginEnum.Caps.ExportMenu:
										info = "RoamerGUI_FILE_EXPORT_1_info";
										helpId = HelpMFCIds.HID_FILE_EXPORT_1; 
									break;
								case LcOpPluginEnum.Caps.ImportMenu:
										info = "RoamerGUI_FILE_IMPORT_1_info";
										helpId = HelpMFCIds.HID_FILE_IMPORT_1;
									break;
								case LcOpPluginEnum.Caps.EditMenu:
									info = "RoamerGUI_EDIT_TOOL_1_info";
									helpId = HelpMFCIds.HID_EDIT_TOOL_1;
									break;
							}

							pluginCmd.StatusBarInfo = NWString.TryGetResString(info);

							IHelp fileHelp = pluginCmd as IHelp;
							fileHelp.HelpID = (int)helpId;

							// The item is disabled when the plugin reports it cannot run with
							// these caps on this document.
							pluginCmd.Enabled = exporter.CanExport(caps, doc);

							pluginCmd.Activated += new NWCommandEventHandler(pluginCmd_Activated);

							fileHelp.OverrideHelpEvent += new OverrideHelpHandler(pluginCmd_ShowHelp);

							nextCommandPos++;
						}
					}
				}

				if (popup.Count == 0)
				{
					popup.AddPlaceholder();
				}
			}
		}


		void pluginCmd_Activated(ICommand cmd)
		{
			// The cast relies on Data having been set in AddExportPlugins, and the stored index
			// must still refer to the same plugin in LcOpDB.
			PluginData pluginData = (PluginData)cmd.Data;
			LcOpExportPlugin exporter = LcOpDB.GetPlugin(pluginData.Index) as LcOpExportPlugin;
			LcOpPluginEnum.Caps exportType = pluginData.ExportType;
			DoExport(exporter, exportType);
		}

		/// <summary>
		/// Each early return, when the plugin's panel is declined or the file dialog is dismissed,
		/// calls EndActive before leaving, keeping it paired with BeginActive; any new exit needs
		/// the same call.
		/// </summary>
		public static void DoExport(LcOpExportPlugin exporter, LcOpPluginEnum.Caps exportType)
		{
			LcOwApplication app = LcOwApplication.Application();
			LcOwDocument doc = app.EditDocuments().ItemAt(0);


			exporter.BeginActive();

			// resBase names the progress title; it is switched to an importing or exporting title
			// only on the file-dialog path.
			string resBase = "RoamerGUI_TitleWorking";


			if ((exporter.GetCapBits() & LcOpPluginEnum.Caps.HasPanel) != 0)
			{
				// The plugin's own settings panel runs while MakeFrameModal is in scope, and a
				// false result abandons the operation.
				using (new MakeFrameModal())
				{
					if (!exporter.Dialog(LcOpPluginEnum.Caps.ExportMenu, doc))
					{
						exporter.EndActive();
						return;
					}
				}
			}

			string exportFilename = string.Empty;
			// With NotFile clear the plugin supplies the file name itself; with it set, a Windows
			// file dialog is shown here instead.
			if( (exporter.GetCapBits() & LcOpPluginEnum.Caps.NotFile) == 0 )
			{
				exporter.GetExportedFileName(out exportFilename);
			}
			else
			{
				System.Windows.Forms.FileDialog fileDialog = null;

				if (exportType == LcOpPluginEnum.Caps.ImportMenu)
				{
					fileDialog = new System.Windows.Forms.OpenFileDialog();
					fileDialog.CheckFileExists = true;
					((System.Windows.Forms.OpenFileDialog)fileDialog).ShowReadOnly = false;
					fileDialog.Title = NWString.GetResString("RoamerGUI_FileDialogImport");
					resBase = "RoamerGUI_ProgressImporting";
				}
				else
				{
					fileDialog = new System.Windows.Forms.SaveFileDialog();
					((System.Windows.Forms.SaveFileDialog)fileDialog).OverwritePrompt = true;
					fileDialog.Title = NWString.GetResString("RoamerGUI_FileDialogExport");
					resBase = "RoamerGUI_ProgressExporting";

					// For export the dialog is seeded from the current file path without its
					// extension, e.g. C:\m\plant.abc becomes C:\m\plant, later offered as plant
					// plus the format suffix.
					if (!System.String.IsNullOrEmpty(Bridge.CurrentFilepath))
					{
						System.IO.FileInfo fileinfo = new System.IO.FileInfo(Bridge.CurrentFilepath);
						exportFilename = fileinfo.FullName.Replace(fileinfo.Extension,string.Empty);
					}
				}

				string formatName = string.Empty;
				exporter.GetFormatName(out formatName);

				string sfx = string.Empty;
				exporter.GetFormatSuffix(out sfx);

				if (!string.IsNullOrEmpty(exportFilename))
				{
					System.IO.FileInfo fileInfo = new System.IO.FileInfo(exportFilename);
					fileDialog.InitialDirectory = fileInfo.DirectoryName;
					fileDialog.FileName = fileInfo.Name + sfx;
				}

				// Builds a single-entry filter, e.g. format name "Foo" with suffix ".foo" gives
				// "Foo (*.foo)|*.foo||".
				string comboText = formatName + " (*" + sfx + ")|*" + sfx + "||";
				fileDialog.Filter = comboText;
				fileDialog.AddExtension = true;

				System.Windows.Forms.DialogResult res = fileDialog.ShowDialog(NWForm.ApplicationMainWnd);

				if (res == System.Windows.Forms.DialogResult.OK)
				{
					exportFilename = fileDialog.FileName;
				}
				else
				{
					exporter.EndActive();
					return;
				}
			}

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			LcOpPluginEnum.ExportStatus exportstatus;

			// Plugins with HasProgress get a document progress bar titled with their user string
			// and the resBase text, closed right after Export; others are passed null for the
			// progress.
			if ((exporter.GetCapBits() & LcOpPluginEnum.Caps.HasProgress) != 0)
			{
				string resName = NWString.GetResString(resBase);
				string userString = string.Empty;
				exporter.GetUserString(out userString);
				LcOpProgress progress = doc.BeginProgress(LcOpState.ProgressEnd.Column, userString, resName);
				exportstatus = exporter.Export(LcOpPluginEnum.Caps.ExportMenu, doc, progress, exportFilename);
				doc.EndProgress();
			}
			else
				exportstatus = exporter.Export(LcOpPluginEnum.Caps.ExportMenu, doc, null, exportFilename);

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			string messageId = string.Empty;
			// Success leaves messageId empty so no message box appears. The two file errors show
			// their own message with the path in it. Other statuses choose a message by the
			// NotFile bit and by import versus export.
			switch (exportstatus)
			{
				case LcOpPluginEnum.ExportStatus.OpenFailed:
					if (exportType == LcOpPluginEnum.Caps.ImportMenu)
						ReportFileError("RoamerGUI_LoadCantOpen", exportFilename);
					else
						ReportFileError("RoamerGUI_SaveCantOpen", exportFilename);
					break;
				case LcOpPluginEnum.ExportStatus.NoDiskRoom:
					ReportFileError("RoamerGUI_SaveNoRoom", exportFilename);
					break;
				case LcOpPluginEnum.ExportStatus.Canceled:
					if ((exporter.GetCapBits() & LcOpPluginEnum.Caps.NotFile) != 0)
					{
						if (exportType == LcOpPluginEnum.Caps.ImportMenu)
							messageId = "RoamerGUI_ImportCanceled";
						else
							messageId = "RoamerGUI_ExportCanceled";
					}
					else
						messageId = "RoamerGUI_OperationCanceled";
					// A cancelled export deletes whatever file name was in use, so a partly written
					// output is removed.
					if (exportType != LcOpPluginEnum.Caps.ImportMenu && !string.IsNullOrEmpty(exportFilename))
						System.IO.File.Delete(exportFilename);
					break;
				case LcOpPluginEnum.ExportStatus.NotAvailable:
					if ((exporter.GetCapBits() & LcOpPluginEnum.Caps.NotFile) != 0)
					{
						if (exportType == LcOpPluginEnum.Caps.ImportMenu)
							messageId = "RoamerGUI_ImportNA";
						else
							messageId = "RoamerGUI_ExportNA";
					}
					else
						messageId = "RoamerGUI_OperationNA";

					break;
				case LcOpPluginEnum.ExportStatus.Success:
					break;
				default:
					if ((exporter.GetCapBits() & LcOpPluginEnum.Caps.NotFile) != 0)
					{
						if (exportType == LcOpPluginEnum.Caps.ImportMenu)
							messageId = "RoamerGUI_ImportFailed";
						else
							messageId = "RoamerGUI_ExportFailed";
					}
					else
						messageId = "RoamerGUI_OperationFailed";
					break;
			}

			if (!string.IsNullOrEmpty(messageId))
			{
				string errMsg = NWString.GetResString(messageId);
				NWMessageBox.Show(errMsg);
			}

			exporter.EndActive();
		}

		/// <summary>
		/// The resource text is used as a format string with filepath as its first argument and is
		/// shown with an error icon.
		/// </summary>
		static void ReportFileError(string messageId, string filepath)
		{
			string message = NWString.GetResString(messageId);
			message = string.Format(message, filepath);
			NWMessageBox.Show(message, NWMessageBox.Icon.Error);
		}

		void pluginCmd_ShowHelp(IHelp sender, OverrideHelpArgs e)
		{
			ICommand cmd = sender as ICommand;
			PluginData pluginData = (PluginData)cmd.Data;

			LcOpExportPlugin exporter = LcOpDB.GetPlugin(pluginData.Index) as LcOpExportPlugin;
			// Handled is set only when the plugin reports that it showed its own help; otherwise
			// it is left as it was.
			if (exporter.HelpExport())
			{
				e.Handled = true;
			}
		}
	}
}
