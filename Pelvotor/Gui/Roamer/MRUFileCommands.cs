/*
 * Builds one toggle command for each entry of the recent-file list and opens the chosen file when
 * one runs. CreateDynamicMRUFileListCommands first removes the commands it registered before, then
 * registers a new set, so it can be called again whenever the list changes. The registered
 * commands are kept in a static list that Commands exposes. Each command carries its MRUItem in
 * Data; the shared handler reads the item back and passes its logical path to OpenMRUItem.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  /// <summary>
  /// Interface to host application commands for the MRU File menu.
  /// </summary>
  internal static class MRUFileCommands
  {
    /// <summary>
    /// Create dynamic MRU file commands
    /// </summary>
    internal static void CreateDynamicMRUFileListCommands()
    {
      // Drops the commands from the last build, so the static list and the command manager hold
      // only commands for the current entries.
      ClearDynamicMRUFileListCommands();

      IList<MRUItem> mruItems= MRUList.Instance.Items;

      for ( int i = 0; i < mruItems.Count; i++ )
      {
        MRUItem mruFile = mruItems[i];
        // Add toggle recently used file command
        string category = "RoamerGUI_FileCategory";
        // The ID depends only on position, so the third entry gets "RoamerGUI_OpenRecentFile_2".
        // IDs are unique within a build and are reused across rebuilds.
        string nameID = "RoamerGUI_OpenRecentFile_" + i;
        ToggleCommandDefinition commandDef = new ToggleCommandDefinition(nameID);

        ToggleCommand mruCmd = CommandManager.AddCommand(category, commandDef) as ToggleCommand;
        // All entries share this one CIP id while their command IDs differ.
        mruCmd.CIPCommandId = "RoamerGUI_OpenRecentFile";
        mruCmd.Text = mruFile.LogicalPath;
        // The handler takes the file from Data, not from the shown Text.
        mruCmd.Data = mruFile;

        mruCmd.HelpID = NamedHelpIds.MenuHelpF.ToString();
        CommandManager.AddCommandHandler(mruCmd.CommandId, new CommandExecuteHandler(mruCmd_OnExecute));

        s_recentfile_commands.Add(mruCmd);
      }
    }

    internal static IEnumerable<ToggleCommand> Commands { get { return s_recentfile_commands; } }

    private static void ClearDynamicMRUFileListCommands()
    {
      foreach ( ToggleCommand mruCmd in s_recentfile_commands )
        CommandManager.RemoveCommand(mruCmd.CommandId);

      s_recentfile_commands.Clear();
    }

    /// <summary>
    /// Entry fo opening the MRU Item
    /// </summary>
    public static bool OpenMRUItem(string path)
    {
      // A URL is passed on without an existence check, while a local path must exist on disk.
      // Otherwise the user sees the inaccessible-file message and false is returned.
      string filePath;

      // Check if it is URL file.
      if ( Bridge.IsURLFile(path) || File.Exists(path) )
      {
        filePath= path;
        return Bridge.OpenFiles(filePath);
      }

      string msg= Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_RecentFileInaccessible");
      // The resource text is used as a format string that takes the path as argument {0}.
      msg= string.Format(msg, path);
      NWMessageBox.Show(msg);
      return false;
    }

    /// <summary>
    /// Event handler for MRU Commands
    /// </summary>
    private static void mruCmd_OnExecute(ToggleCommand cmd)
    {
      MRUItem mruItem= cmd.Data as MRUItem;
      OpenMRUItem(mruItem.LogicalPath);
    }

    private static List<ToggleCommand> s_recentfile_commands = new List<ToggleCommand>();
  }
}
