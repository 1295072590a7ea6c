/*
 * Registers one toggle command per export-type plugin for each capability class and runs the
 * chosen plugin through an import, export or tool operation. LoadImportExportPlugins calls
 * AddImportExportCommands, which stores a PluginData in each command so the execute, can-execute
 * and help handlers can fetch the plugin again from LcOpDB. DoExport brackets the work in
 * BeginActive and EndActive, asks for options and a file name, runs Export with optional progress,
 * and reports the status. The import, export and tools popups fill their dynamic items lazily,
 * guarded by per-menu refresh flags that the clean handlers set again.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;
using LorravexGui = Autodesk.Pelvotor.Gui;
using LorravexApp = Autodesk.Pelvotor.Api.Application;


namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using LcOpDB = PelvoTor.clr.LcOpDB;
    using LcOpPlugin = PelvoTor.clr.LcOpPlugin;
   /// <summary>
   /// Command payload: the capability class the command was registered under and the plugin's
   /// position in LcOpDB at registration. Handlers unbox it from the command's Data and rely on
   /// that position still naming the same plugin.
   /// </summary>
   struct PluginData
   {
      public LcOpPluginEnumCaps ExportType;
      public int Index;
      public PluginData(LcOpPluginEnumCaps exportType, int index)
      {
         ExportType = exportType;
         Index = index;
      }
   }

   public class ExportPluginCommands : NWCommandHandler
   {
      /// <summary>
      /// Last menu object passed to each OnPopup; the clean handlers act on it and do nothing while
      /// it is null.
      /// </summary>
      IMenu m_import_popup;
      IMenu m_export_popup;
      IMenu m_tools_popup;

      /// <summary>
      /// Set once the menu's clean handler is subscribed to BeginCommandCustomize, so later popups
      /// don't subscribe it again.
      /// </summary>
      bool m_importmenu_init;
      bool m_exportmenu_init;
      bool m_toolsmenu_init;
      
      /// <summary>
      /// True means the menu's dynamic items must be rebuilt on its next popup; starting true makes
      /// the first popup fill the menu.
      /// </summary>
      bool m_refresh_tools = true;
      bool m_refresh_imports = true;
      bool m_refresh_exports = true;


      /// <summary>
      /// Load this plugin's import and export commands, as well as the tools menu.
      /// </summary>
      internal static void LoadImportExportPlugins()
      {
         // Order matters: a plugin matching several of these capabilities is registered only under
         // the first call it matches, because later calls find its command already present and
         // skip it, so its PluginData keeps that first capability.
         AddImportExportCommands(LcOpPluginEnumCaps.eCAP_EXPORT_EXPLICIT, "RoamerGUI_FILE_EXPORT_1_info", NamedHelpIds.LOWER_TASKS_INTERROGATE_REPORT_NWC);
         AddImportExportCommands(LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT, "RoamerGUI_FILE_IMPORT_1_info", NamedHelpIds.LOWER_TASKS_HIDE_TRANSLATORS_DOT_DOT_DOT);
         AddImportExportCommands(LcOpPluginEnumCaps.eCAP_EXPORT_TOOL, "RoamerGUI_EDIT_TOOL_1_info", NamedHelpIds.RIBBON_EDIT_GROUP_MODEL);
         AddImportExportCommands(LcOpPluginEnumCaps.eCAP_EXPORT_CONTEXT_ITEM, "RoamerGUI_HELP_PLUGIN_1_info", NamedHelpIds.LOWER_TASKS_ADD_PLUGIN_DOT_DOT_DOT);
      }

      /// <summary>
      /// Scans every plugin in LcOpDB and, for each export-type plugin sharing a bit with caps,
      /// adds a ToggleCommand labelled with the plugin's user string and wired to the shared
      /// handlers. All commands go into the same tools category whatever the capability.
      /// </summary>
      static void AddImportExportCommands(LcOpPluginEnumCaps caps, string statusBarInfoId, NamedHelpIds helpId)
      {
          // Get and define the page where the command will be added
          string orgId = "RoamerGUI_ToolsCategory";
          string statusBarInfo = NWString.TryGetResString(statusBarInfoId);

          // Load in the registered import plugins
          int numPlugins = LcOpDB.GetNumPlugins();
          for (int i = 0; i < numPlugins; i++)
          {
              LcOpPlugin plugin = LcOpDB.GetPlugin(i);
              if (plugin.GetType() == LcOpPluginEnumPluginType.ePLUGIN_EXPORT &&
                  (plugin.GetCapBits() & caps) != 0)
              {
                  // Create a command definition for this import plugin
                  LcOpExportPlugin exporter = plugin as LcOpExportPlugin;
                  // Command ids come only from the plugin name, so two plugins with the same name
                  // share one command, and the first one registered keeps it.
                  string commandId = "ID_" + exporter.GetName();

                  // check if command already exists
                  if (CommandManager.FindCommand(commandId) != null)
                  {
                      continue;
                  }

                  ToggleCommandDefinition cmdDef = new ToggleCommandDefinition(commandId);

                  // Add the command to the page
                  ToggleCommand cmd = CommandManager.AddCommand(orgId, cmdDef) as ToggleCommand;

                  // Index is the loop position i, the same value the handlers later pass to
                  // LcOpDB.GetPlugin.
                  cmd.Data = new PluginData(caps, i);

                  // Update the command use text and description
                  string userString = string.Empty;
                  exporter.GetUserString(out userString);

                  cmd.Text = userString;
                  cmd.DisplayText = userString;
                  cmd.StatusBarInfo = statusBarInfo;
                  cmd.HelpID = helpId.ToString();
                  // Help requests go to pluginCmd_ShowHelp, which can take over from the HelpID
                  // set above.
                  cmd.OverrideHelpEvent += new OverrideHelpHandler(pluginCmd_ShowHelp);

                  // Add the function handlers
                  CommandManager.AddCommandHandlers(cmd.CommandId, new CommandExecuteHandler(pluginCmd_Execute), new CommandCanExecuteHandler(pluginCmd_CanExecute));
              }
          }
      }

      /// <summary>
      /// Runs the operation for the plugin and capability recorded in the command's PluginData.
      /// </summary>
      static void pluginCmd_Execute(ToggleCommand command)
      {
         PluginData pluginData = (PluginData)command.Data;
         LcOpExportPlugin exporter = LcOpDB.GetPlugin(pluginData.Index) as LcOpExportPlugin;
         LcOpPluginEnumCaps exportType = pluginData.ExportType;

         DoExport(exporter, exportType);
      }

      /// <summary>
      /// Enables the command when the plugin reports CanExport for its recorded capability against
      /// the main document's current state.
      /// </summary>
      static void pluginCmd_CanExecute(ToggleCommand command)
      {
         PluginData pluginData = (PluginData)command.Data;
         LcOpExportPlugin exporter = LcOpDB.GetPlugin(pluginData.Index) as LcOpExportPlugin;
         LcOpPluginEnumCaps exportType = pluginData.ExportType;
         LcOwDocument state = LorravexApp.MainDocument.State;

         command.Enabled = exporter.CanExport(exportType, state);
      }

      static void pluginCmd_ShowHelp(IHelp sender, OverrideHelpArgs e)
      {
         // Determine the name of the plugin we're running
         ToggleCommand command = sender as ToggleCommand;
         PluginData pluginData = (PluginData)command.Data;
         LcOpExportPlugin exporter = LcOpDB.GetPlugin(pluginData.Index) as LcOpExportPlugin;

         // e.Handled is set only when HelpExport returns true; otherwise the event is left as it
         // came in.
         if (exporter.HelpExport())
         {
            e.Handled = true;
         }
      }

      /// <summary>
      /// Every exit after BeginActive calls EndActive, including a cancelled options dialog and a
      /// cancelled file dialog. For plugins without the file capability, the file name comes from
      /// GetExportedFileName instead of a dialog.
      /// </summary>
      public static void DoExport(LcOpExportPlugin exporter, LcOpPluginEnumCaps exportType)
      {
         LcOwDocument state = LorravexApp.MainDocument.State;

         // Notify the plugin it is beginning
         exporter.BeginActive();

         // Default progress message key; it is replaced by the importing or exporting key only
         // when a file dialog is shown.
         string progressText = "RoamerGUI_TitleWorking";

         // Prompt the user for options for the operation
         if ((exporter.GetCapBits() & LcOpPluginEnumCaps.eCAP_EXPORT_DIALOG) != 0)
         {
            // The options dialog runs inside a MakeFrameModal scope that is disposed once the
            // dialog returns; a false result ends the operation before any file prompt.
            using (MakeFrameModal modalWindow = new MakeFrameModal())
            {
               bool result = exporter.Dialog(LcOpPluginEnumCaps.eCAP_EXPORT_EXPLICIT, state);

               if (!result)
               {
                  exporter.EndActive();
                  return;
               }
            }
         }

         // pull out the name of the file to export to
         string filename = String.Empty;

         if ((exporter.GetCapBits() & LcOpPluginEnumCaps.eCAP_EXPORT_TO_FILE) != 0)
         {
            System.Windows.Forms.FileDialog dlg = null;
            // Import uses an open dialog that requires an existing file; every other capability
            // uses a save dialog seeded with the document's suggested file name.
            if (exportType == LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT)
            {
               dlg = new OpenFileDialog()
               {
                  Title = NWString.GetResString("RoamerGUI_FileDialogImport"),
                  CheckFileExists = true,
                  ShowReadOnly = false,
               };
               progressText = "RoamerGUI_ProgressImporting";
            }
            else
            {
               dlg = new SaveFileDialog()
               {
                  Title = NWString.GetResString("RoamerGUI_FileDialogExport"),
                  OverwritePrompt = true,
               };
               progressText = "RoamerGUI_ProgressExporting";

               filename = LorravexApp.MainDocument.SuggestedFileName;
            }

            string filter = string.Empty;
            exporter.GetFormatName(out filter);
            string suffix = string.Empty;
            exporter.GetFormatSuffix(out suffix);

            // initialize the save/load dialogs with useful values
            if (!String.IsNullOrEmpty(filename))
            {
               // Example: a suggested name C:\models\site.nwd with suffix .xyz gives
               // InitialDirectory C:\models and FileName site.xyz; a relative name sets no
               // InitialDirectory.
               if (System.IO.Path.IsPathRooted(filename))
               {
                  dlg.InitialDirectory = System.IO.Path.GetDirectoryName(filename);
               }
               dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(filename) + suffix;
            }

            // use the result from the plugin as the filter
            string suffix_filter = filter;
            // Example: format name Foo Files and suffix .xyz give the filter Foo Files
            // (*.xyz)|*.xyz||.
            suffix_filter += " (*" + suffix + ")|*" + suffix + "||";
            dlg.Filter = suffix_filter;

            dlg.AddExtension = true;

            // Any result other than OK, such as a cancelled dialog, ends the operation without
            // exporting.
            DialogResult saveResult = AbortOnException.CallFunc(dlg.ShowDialog, Gui.ToolkitWrappers.NWForm.ApplicationMainWnd);
            if (saveResult == DialogResult.OK)
            {
               filename = dlg.FileName;
            }
            else
            {
               exporter.EndActive();
               return;
            }
         }
         else
         {
            exporter.GetExportedFileName(out filename);
         }

         // The wait cursor covers only the Export call and is reset right after it.
         Cursor.Current = Cursors.WaitCursor;

         // perform the export
         LcOpPluginEnumExportStatus exportStatus;
         // With the progress capability, a progress run titled by the plugin's user string wraps
         // the export and is ended after Export returns; otherwise Export gets null for progress.
         if ((exporter.GetCapBits() & LcOpPluginEnumCaps.eCAP_EXPORT_PROGRESS) != 0)
         {
            string progressMessage = NWString.GetResString(progressText);
            string displayingString = string.Empty;
            exporter.GetUserString(out displayingString);

            Autodesk.Pelvotor.Api.Progress progressInfo = state.BeginProgress(LcOpStateProgressEnd.LcOpStateProgressEndNever, displayingString, progressMessage);

            exportStatus = exporter.Export(LcOpPluginEnumCaps.eCAP_EXPORT_EXPLICIT, state, progressInfo, filename);

            state.EndProgress();
         }
         else
         {
            exportStatus = exporter.Export(LcOpPluginEnumCaps.eCAP_EXPORT_EXPLICIT, state, null, filename);
         }

         Cursor.Current = Cursors.Default;

         // Show the user a message based on the result of the import
         string statusMessageId = string.Empty;

         // Maps the status to feedback: open and space failures show a warning with the file path;
         // cancelled, not-applicable and other failures pick an import, export or generic
         // information message by capability; OK shows nothing.
         switch (exportStatus)
         {
            case LcOpPluginEnumExportStatus.eEXPORT_CANT_OPEN:
               if (exportType == LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT)
               {
                  ReportFileError("RoamerGUI_LoadCantOpen", filename);
               }
               else
               {
                  ReportFileError("RoamerGUI_SaveCantOpen", filename);
               }
               break;
            // The no-room case always uses the save message, even for an import.
            case LcOpPluginEnumExportStatus.eEXPORT_NO_ROOM:
               ReportFileError("RoamerGUI_SaveNoRoom", filename);
               break;
            case LcOpPluginEnumExportStatus.eEXPORT_CANCELED:
               if ((exporter.GetCapBits() & LcOpPluginEnumCaps.eCAP_EXPORT_TO_FILE) != 0)
               {
                  if (exportType == LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT)
                  {
                     statusMessageId = "RoamerGUI_ImportCanceled";
                  }
                  else
                  {
                     statusMessageId = "RoamerGUI_ExportCanceled";
                  }
               }
               else
               {
                  statusMessageId = "RoamerGUI_OperationCanceled";
               }
               // A cancelled export deletes the file named by filename; for a loader that file is
               // the chosen input and is kept.
               if (!String.IsNullOrEmpty(filename) && exportType != LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT)
               {
                  System.IO.File.Delete(filename);
               }

               break;
            case LcOpPluginEnumExportStatus.eEXPORT_NA:
               if ((exporter.GetCapBits() & LcOpPluginEnumCaps.eCAP_EXPORT_TO_FILE) != 0)
               {
                  if (exportType == LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT)
                  {
                     statusMessageId = "RoamerGUI_ImportNA";
                  }
                  else
                  {
                     statusMessageId = "RoamerGUI_ExportNA";
                  }
               }
               else
               {
                  statusMessageId = "RoamerGUI_OperationNA";
               }
               break;
            case LcOpPluginEnumExportStatus.eEXPORT_OK:
               break;
            // Any status not listed above counts as a failure.
            default:
               if ((exporter.GetCapBits() & LcOpPluginEnumCaps.eCAP_EXPORT_TO_FILE) != 0)
               {
                  if (exportType == LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT)
                  {
                     statusMessageId = "RoamerGUI_ImportFailed";
                  }
                  else
                  {
                     statusMessageId = "RoamerGUI_ExportFailed";
                  }
               }
               else
               {
                  statusMessageId = "RoamerGUI_OperationFailed";
               }
               break;
         }

         // Only a non-empty message key produces a message box, so OK and the file-error cases,
         // which already showed their warning, show nothing more here.
         if (!String.IsNullOrEmpty(statusMessageId))
         {
            string message = NWString.GetResString(statusMessageId);

            NWMessageBox.Show(message, NWMessageBox.Icon.Information);
         }

         // Finish up
         exporter.EndActive();
      }

      /// <summary>
      /// The resource string is used as a format string with the file path as argument {0}.
      /// </summary>
      static void ReportFileError(string messageId, string filepath)
      {
         string message = NWString.GetResString(messageId);

         message = String.Format(message, filepath);
         NWMessageBox.Show(message, NWMessageBox.Icon.Warning);
      }


      /// <summary>
      /// The first popup subscribes CleanImportMenu to BeginCommandCustomize; later popups rebuild
      /// the importer items only while m_refresh_imports is set, inserting them from position 0.
      /// </summary>
      public void RoamerGUI_ImportMenu_OnPopup(IToolbarCommand command)
      {
          if (!m_importmenu_init)
          {
              LorravexGui.ToolkitWrappers.NWForm.ApplicationMainWnd.ToolbarManager.BeginCommandCustomize += new EventHandler(CleanImportMenu);
              m_importmenu_init = true;
          }
         # region Look it up & refresh commands if needed
         if (!m_refresh_imports)
         {
            return;
         }
             
          // find info for the command
         m_import_popup = command as IMenu;
         if (m_import_popup != null)
         {
            // add importers into the menu after the placeholder
            int index = 0;
            AddExportPlugins(m_import_popup, LcOpPluginEnumCaps.eCAP_EXPORT_IMPORT, ref index);

            m_refresh_imports = false;
         }
         #endregion
      }

      /// <summary>
      /// Removes the dynamic items, puts the placeholder back and marks the menu for rebuild;
      /// nothing happens until a popup has stored the menu.
      /// </summary>
      private void CleanImportMenu(object sender, EventArgs e)
      {
          if (m_import_popup != null)
          {
              m_import_popup.ClearDynamicItems();
              m_import_popup.AddPlaceholder();
              m_refresh_imports = true;
          }
      }

      /// <summary>
      /// After a fill, each CmdUI call clears the items and sets the refresh flag again, so the
      /// next popup rebuilds the list from the current plugin state.
      /// </summary>
      public void RoamerGUI_ImportMenu_OnCmdUI(IToolbarCommand command)
      {
         if(!m_refresh_imports)
            CleanImportMenu(null, null);  
      }

      /// <summary>
      /// Same pattern as the import menu, using export-capable plugins and the export refresh flag.
      /// </summary>
      public void RoamerGUI_ExportMenu_OnPopup(IToolbarCommand command)
      {
          if (!m_exportmenu_init)
          {
              LorravexGui.ToolkitWrappers.NWForm.ApplicationMainWnd.ToolbarManager.BeginCommandCustomize += new EventHandler(CleanExportMenu);
              m_exportmenu_init = true;
          }
         #region Look it up & refresh commands if needed
         // Only refresh commands if they may have changed
         if (!m_refresh_exports)
         {
            return;
         }

         m_export_popup = command as IMenu;

         // find info for the command
         if (m_export_popup != null)
         {
            // add export plugins after placeholder
            int index = 0;
            AddExportPlugins(m_export_popup, LcOpPluginEnumCaps.eCAP_EXPORT_EXPLICIT, ref index);

            m_refresh_exports = false;
         }
         #endregion
      }

      private void CleanExportMenu(object sender, EventArgs e)
      {
          if (m_export_popup != null)
          {
              m_export_popup.ClearDynamicItems();
              m_export_popup.AddPlaceholder();
              m_refresh_exports = true;
          }
      }

      public void RoamerGUI_ExportMenu_OnCmdUI(IToolbarCommand command)
      {
         if (!m_refresh_exports)
            CleanExportMenu(null, null);
      }

      /// <summary>
      /// Tools items are inserted starting at the position FindSeparator(0) returns, not at the
      /// top.
      /// </summary>
      public void RoamerGUI_ToolsMenu_OnPopup(IToolbarCommand command)
      {
          if (!m_toolsmenu_init)
          {
              LorravexGui.ToolkitWrappers.NWForm.ApplicationMainWnd.ToolbarManager.BeginCommandCustomize += new EventHandler(CleanToolsMenu);
              m_toolsmenu_init = true;
          }
         #region Look up & refresh commands if needed

         if (!m_refresh_tools)
         {
            return;
         }

         m_tools_popup = command as IMenu;

         if (m_tools_popup != null)
         {
            int index = m_tools_popup.FindSeparator(0);
            AddExportPlugins(m_tools_popup, LcOpPluginEnumCaps.eCAP_EXPORT_TOOL, ref index);

            m_refresh_tools = false;
         }
         #endregion
      }

      /// <summary>
      /// Unlike the import and export cleaners, this does not add a placeholder back.
      /// </summary>
      private void CleanToolsMenu(object sender, EventArgs e)
      {
          if (m_tools_popup != null)
          {
              m_tools_popup.ClearDynamicItems();
              m_refresh_tools = true;
          }
      }

      public void RoamerGUI_ToolsMenu_OnCmdUI(IToolbarCommand command)
      {
         if (!m_refresh_tools)
            CleanToolsMenu(null, null);
      }


      /// <summary>
      /// Rebuilds popup from scratch: it clears its dynamic items, then inserts one item per
      /// matching export plugin that already has a registered command, copying text and status info
      /// and enabling it by CanExport against the current document state.
      /// </summary>
      void AddExportPlugins(IMenu popup, LcOpPluginEnumCaps caps, ref int nextCommandPos)
      {
         //  Clear all the dynamically loaded plugins
         popup.ClearDynamicItems();

         LcOwDocument state = LorravexApp.MainDocument.State;

         // Load in the registered import plugins
         int numPlugins = LcOpDB.GetNumPlugins();
         for (int i = 0; i < numPlugins; i++)
         {
            LcOpPlugin plugin = LcOpDB.GetPlugin(i);
            if (plugin.GetType() == LcOpPluginEnumPluginType.ePLUGIN_EXPORT && 
                (plugin.GetCapBits() & caps) != 0)
            {
               LcOpExportPlugin exporter = plugin as LcOpExportPlugin;
               
               string commandId = "ID_" + exporter.GetName();
               ToggleCommand baseCommand = CommandManager.FindCommand(commandId) as ToggleCommand;


               // Plugins without a registered command are not shown.
               if (baseCommand != null)
               {
                  IToolbarCommand command = popup.InsertDynamicItem(commandId, nextCommandPos);

                  command.Text = baseCommand.DisplayText;
                  command.StatusBarInfo = baseCommand.StatusBarInfo;

                  command.Enabled = exporter.CanExport(caps, state);
               }
               // The position advances for every matching plugin, including those skipped for
               // lacking a command.
               ++nextCommandPos;
            }
         }

         // Make sure we have some way of drilling into the menu
         if (popup.Count == 0)
         {
            popup.AddPlaceholder();
         }

      }
   }
}
