using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Interface.Native;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Utilities;

using Autodesk.Bim360.Entities.Glue.V1;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Entities.V1;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.GlueAPIClient.Base;

namespace Autodesk.Pelvotor.Bim360.Views
{
#region Ribbon commands
    [Plugin("Bim360ViewsCommands", "Pelvotor", SupportsIsSelfEnabled = true)]
    [Strings("Bim360.Feature.Plugin.name")]
    [Command(
        "Bim360_NewSharedView",
        LoadForCanExecute = true,
        CanToggle = true,
        Shortcut = "Ctrl+W"
    )]
    [Command(
        "Bim360_EditSharedView",
        LoadForCanExecute = true,
        CanToggle = true)]
    [Command(
        "Bim360_DeleteSharedView",
        LoadForCanExecute = true,
        CanToggle = true)]
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    public class Bim360ViewsCommands : CommandHandlerPlugin
    {
        /// <summary>
        /// Holds the most recently constructed instance; GetInstance returns null until the host
        /// has created the plug-in.
        /// </summary>
        private static Bim360ViewsCommands s_plugin;

        public Bim360ViewsCommands()
        {
            s_plugin = this;
        }

        public static Bim360ViewsCommands GetInstance()
        {
            return s_plugin;
        }

        /// <summary>
        /// Edit and Delete act on the tree's current selection, not on command parameters; an
        /// unrecognised id throws rather than returning a failure code.
        /// </summary>
        public override int ExecuteCommand(string commandId, params string[] parameters)
        {
            switch (commandId)
            {
                case "Bim360_NewSharedView":
                    this.CreateSharedView();
                    break;
                case "Bim360_EditSharedView":
                    this.EditSharedView(ViewTreeItemVM.CurrentSelectedItem);
                    break;
                case "Bim360_DeleteSharedView":
                    this.DeleteSharedView(ViewTreeItemVM.CurrentSelectedItem);
                    break;
                default:
                    throw new ArgumentException("Unknown Bim360 Views Command.", "parameters[0]");
            }
            return 0;
        }

        /// <summary>
        /// Called by the Pelvotor command system to check a command's state, based upon the command identifier.
        /// </summary>
        /// <param name="commandId">The Id (button name) of the command to check its state: enabled/greyed and visible/hidden.</param>
        /// <returns>The current state of the command: visible/hidden and enabled/greyed.</returns>
        public override CommandState CanExecuteCommand(string commandId)
        {
            // Every command starts visible, unchecked and enabled; only IsEnabled is then narrowed
            // per command, and unknown ids stay enabled.
            CommandState cmdState = new CommandState();
            cmdState.IsVisible = true; // tells the ribbon whether or not to display this command
            cmdState.IsChecked = false; // tells the ribbon whether or not the button has been toggled
            cmdState.IsEnabled = true; // tells the ribbon whether or not to enable this command

            switch (commandId)
            {
                case "Bim360_NewSharedView":
                    {
                        cmdState.IsEnabled = CanCreateSharedView();
                        break;
                    }
                case "Bim360_EditSharedView":
                    {
                        cmdState.IsEnabled = CanEditSharedView(ViewTreeItemVM.CurrentSelectedItem);
                        break;
                    }
                case "Bim360_DeleteSharedView":
                    {
                        cmdState.IsEnabled = CanDeleteSharedView(ViewTreeItemVM.CurrentSelectedItem);
                        break;
                    }
            }
            return cmdState;
        }

        private const string VIEW_COMMANDS_HELP_ID = @"cmd_Bim360ViewsCommands.Pelvotor.";

        /// <summary>
        /// This function should return the uri of the help page or url for your given command.
        /// Returning an invalid address return false will cause the standard pelvotor help system to try to display the command
        /// </summary>
        /// <param name="name">This is the command Id</param>
        /// <returns>True - help Uri or Address has been returned in outUri, False - no help Uri or Address could be returned, the standard help system is tried</returns>
        public override bool TryShowCommandHelp(string name)
        {
            // ShowHelp will return false if the help file can not be found.
            // This is EXTREMELY COMMON during development, as the help file is not built along with the plugin.
            // Re-setting ignoreHelpRequests ensures that the next valid help topic returned will work as expected.
            NWHelp.IgnoreHelpRequest = false;
            // The topic id is the fixed prefix plus the command name, e.g.
            // "cmd_Bim360ViewsCommands.Pelvotor.Bim360_NewSharedView".
            return NWHelp.ShowHelp(NWHelp.DefaultHelpFile, VIEW_COMMANDS_HELP_ID + name);
        }

        /// <summary>
        /// Captures the active view as a new shared view, then restores the dock window and
        /// keyboard focus that the modal dialog took away.
        /// </summary>
        public void CreateSharedView()
        {
            // Record the current view folder selection
            ViewTreeItemVM saved_selectedVM = ViewTreeItemVM.CurrentSelectedItem;
            // Focus and the active dock window are recorded before any message box or dialog can
            // move them, so they can be put back at the end.
            IDockWindow saved_dockWnd = ((NWForm)Autodesk.Pelvotor.Api.Application.Gui).ActiveDockWindow;
            IntPtr saved_hwnd = User32.GetFocus();

            // A stale combined model blocks creation entirely; the early return skips the focus
            // restore below.
            if (this.HasMergedModelChanged())
            {
                string message_caption = Bim360ViewsPane.GetLocalisedString("Bim360Views_PromptToSave_Caption");
                NWMessageBox.Show(Bim360ViewsPane.GetLocalisedString("Bim360Views_PromptToSave_Msg"),
                    message_caption, DialogButtons.OK, NWMessageBox.Icon.Information);
                return; // Do not allow view creation
            }

            // The current saved viewpoint, if any, supplies the default name and later decides
            // whether the refresh selects the new view.
            SavedItem resetView = null;
            if (Autodesk.Pelvotor.Api.Application.ActiveDocument.SavedViewpoints != null)
            {
                resetView = Autodesk.Pelvotor.Api.Application.ActiveDocument.SavedViewpoints.CurrentSavedViewpoint;
            }

            string default_view_name = Bim360ViewsPane.GetLocalisedString("Bim360Views_NewSharedView_DefaultName");
            if (resetView != null)
            {
                // Create a shared view via the <active> Pelvotor viewpoint view
                default_view_name = resetView.DisplayName;
            }
            // Uniqueness is made before truncation, so cutting to the limit can in principle drop
            // a suffix that made the name unique.
            default_view_name = ViewsAndMarkupsVMTree.GetInstance().MakeUniqueName(default_view_name);
            // With a limit of 60, a 75 character unique name keeps only its first 60 characters.
            if (default_view_name.Length > SaveViewDlgVM.VIEW_NAME_LIMIT)
            {
                // Name will be too long for Web application without truncating
                default_view_name = default_view_name.Remove(SaveViewDlgVM.VIEW_NAME_LIMIT);
            }

            // Decide a parent folder
            ViewFolderVM selectedFolder = null;
            // A selected view yields its parent folder; a selected folder or root is used
            // directly; anything else leaves no folder.
            if (saved_selectedVM != null)
            {
                if (saved_selectedVM is ViewVM)
                {
                    // If a view is selected then use its parent folder
                    selectedFolder = saved_selectedVM.ParentFolder;
                }
                else
                {
                    // If the root or a folder is selected use it
                    selectedFolder = saved_selectedVM as ViewFolderVM;
                }
            }
            if (selectedFolder != null)
            {
                // Only use this folder if it corresponds to the loaded model
                if (selectedFolder.Data.model_id != Bim360StateWatcher.GetInstance().LoadedFile.Id.ToString())
                {
                    selectedFolder = null;
                }
            }

            // The dialog is tied to the loaded file id so it only lists folders for this model.
            SaveViewDlgVM saveViewVM = new SaveViewDlgVM(SaveViewDlgVM.Mode.NewView, Bim360StateWatcher.GetInstance().LoadedFile.Id.ToString());
            saveViewVM.ViewName = default_view_name;
            saveViewVM.SelectedFolder = selectedFolder;

            SaveViewDlg saveViewDlg = new SaveViewDlg(saveViewVM);
            saveViewDlg.ShowDialog();
            if (saveViewDlg.DialogResult == true)
            {
                // NEW SHARED VIEW
                string parentFolder = string.Empty;
                if (saveViewVM.SelectedFolder != null)
                {
                    parentFolder = saveViewVM.SelectedFolder.Data.object_id;
                }

                bool bSuccess = false;
                model_view_create_response_v1 response = null;
                using (new WaitCursor())
                {
                    // The wait cursor is disposed as soon as the capture call returns, before any
                    // message box appears.
                    bSuccess = Bridge.TryCaptureView(Autodesk.Pelvotor.Api.Application.ActiveDocument, Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView, saveViewVM.ViewName, parentFolder, out response);
                }

                if (bSuccess)
                {
                    // No need to restore Tree selection -- refresh will kill it anw
                    ViewTreeItemVM.CurrentSelectedItem = null;
                    // The selection is cleared because the refresh rebuilds the tree items and
                    // would leave it pointing at stale objects.
                    ViewVM.ActiveBim360View = null;
                    // Saved viewpoint will reset to new shared view unless there was no active view when called
                    if (resetView == null)
                    {
                        // With no prior saved viewpoint the refresh targets the new view id so it
                        // becomes selected and shown; otherwise a plain refresh keeps the existing
                        // viewpoint.
                        ViewsAndMarkupsVMTree.GetInstance().RequestRefresh(response.view_id, force: false);
                    }
                    else
                    {
                        ViewsAndMarkupsVMTree.GetInstance().RequestRefresh();
                    }
                }
                else
                {
                    // Revert the tree selection if unsuccessful
                    string message_caption = Bim360ViewsPane.GetLocalisedString("Bim360Views_NewSharedView_Failure_Caption");
                    NWMessageBox.Show(Bim360ViewsPane.GetLocalisedString("Bim360Views_NewSharedView_Failure_Msg"),
                        message_caption, DialogButtons.OK, NWMessageBox.Icon.Error);
                    // On failure the tree selection goes back to what it was when the command
                    // started.
                    ViewTreeItemVM.CurrentSelectedItem = saved_selectedVM;
                }
            }
            else
            {
                // Revert the tree selection if aborted by user
                ViewTreeItemVM.CurrentSelectedItem = saved_selectedVM;
            }
            // dispose on window focus transfer
            saveViewVM.Dispose();
            saveViewDlg = null;

            // restore saved window states
            if (saved_dockWnd != null)
            {
                saved_dockWnd.Activate();
            }
            // Focus is restored even when no dock window was active.
            User32.SetFocus(saved_hwnd);
        }

        public bool CanCreateSharedView()
        {
            // Created from a model view or a "base" navigation view -- so only need to check the model load
            // Change for BIM 15: Disable view creation until BIM files fully loaded
            return Bim360StateWatcher.GetInstance().LoadedFile != null;
        }

        /// <summary>
        /// Determine how much work is needed to convert from old to new merged model definitions
        /// </summary>
        /// <returns></returns>
        private bool HasMergedModelChanged()
        {
            // If the models are swapped out this will have already been done so the assumption is that the navigation 
            // document already contains the correct new set of models - so there is no work to do 
            Bim360StateWatcher watcher = Bim360StateWatcher.GetInstance();
            // Single models are never checked; only an aggregated model, or no loaded file at all,
            // goes on to the server comparison.
            if (watcher.LoadedFile != null && watcher.LoadedFile.Type != ResourceType.AggregatedModel)
            {
                return false;
            }

            merged_model_info_detailed aggregated_model = null;
            // If the definition cannot be fetched the save is allowed rather than blocked.
            if (!Bridge.TryGetMergedModelDefinition(Api.Application.ActiveDocument, out aggregated_model))
            {
                return false;
            }

            // Has the aggregated model been updated
            if (watcher.LoadedFile.VersionId != aggregated_model.model_version_id)
            {
                return true;
            }

            if (aggregated_model.merged_model_definition != null)
            {
                // Navigation doc models : BIM 360 model versions on the server
                // Creation of new versions of a BIM 360 model does not effect the first two loops
                // Substituting models with different models and version on the server will influence the third loop - see below
                Dictionary<Guid, RestModelInstance> models = new Dictionary<Guid, RestModelInstance>();
                foreach (RestModelInstance restModel_instance in aggregated_model.merged_model_definition.Models)
                {
                    // Only model instances carrying a version id are counted; other instance types
                    // are ignored.
                    if (restModel_instance.Type == "GlueModelInstance")
                    {
                        if (restModel_instance.VersionId.HasValue)
                        {
                            // Dictionary.Add throws on a duplicate version id, so two instances of
                            // the same version would raise an exception here.
                            models.Add(restModel_instance.VersionId.Value, restModel_instance);
                        }
                    }
                }

                // Has a user deleted a model or added a model ?
                if (watcher.LoadedModels.Count != models.Count)
                {
                    return true;
                }

                // Has a user changed the "selected models" while retaining the same number of models
                // e.g. deleted Model A, added Model B
                foreach (ResourceInfo loaded_model in watcher.LoadedModels)
                {
                    // Equal counts can still hide a swap, so each loaded version id must appear
                    // among the server's ids.
                    if (!models.Keys.Contains(loaded_model.VersionId))
                    {
                        return true;
                    }
                }
                // Now Loaded files and on-server description of aggregated model match
            }
            return false;
        }

        /// <summary>
        /// Renames and/or moves the selected shared view; anything that is not a view is ignored.
        /// </summary>
        public void EditSharedView(ViewTreeItemVM viewItem)
        {
            if (viewItem is ViewVM)
            {
                IDockWindow saved_dockWnd = ((NWForm)Autodesk.Pelvotor.Api.Application.Gui).ActiveDockWindow;
                IntPtr saved_hwnd = User32.GetFocus();

                // EDIT SHARED VIEW
                string default_view_name = viewItem.Name;
                ViewFolderVM current_parentFolder = viewItem.ParentFolder;

                // Edit mode uses the view's own model id, not the loaded file, to filter the
                // selectable folders.
                SaveViewDlgVM saveViewVM = new SaveViewDlgVM(SaveViewDlgVM.Mode.EditView, viewItem.Data.model_id);
                saveViewVM.ViewName = viewItem.Name;
                saveViewVM.SelectedFolder = viewItem.ParentFolder;

                SaveViewDlg saveViewDlg = new SaveViewDlg(saveViewVM);
                saveViewDlg.ShowDialog();
                if (saveViewDlg.DialogResult == true)
                {
                    ViewFolderVM newParentFolder = null;
                    if (saveViewVM.SelectedFolder != null)
                    {
                        newParentFolder = saveViewVM.SelectedFolder;
                    }

                    bool edit_success = false;
                    using (new WaitCursor())
                    {
                        edit_success = Bridge.TryEditView(Autodesk.Pelvotor.Api.Application.ActiveDocument, Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView,
                            viewItem.Data, saveViewVM.ViewName, (newParentFolder != null) ? newParentFolder.Data : null);
                    }

                    if (!edit_success)
                    {
                        string message_caption = Bim360ViewsPane.GetLocalisedString("Bim360Views_EditSharedView_Failure_Caption");
                        NWMessageBox.Show(Bim360ViewsPane.GetLocalisedString("Bim360Views_EditSharedView_Failure_Msg"),
                            message_caption, DialogButtons.OK, NWMessageBox.Icon.Error);
                    }
                    // Happy or not a refresh is required
                    ViewsAndMarkupsVMTree.GetInstance().RequestRefresh(viewItem.Data.object_id, force: false);
                }
                else
                {
                    // Revert selection to Edited View
                    ViewTreeItemVM.CurrentSelectedItem = viewItem;
                }

                // Popup or not - dispose of the dlg
                saveViewVM.Dispose();
                saveViewDlg = null;

                // restore saved window states
                if (saved_dockWnd != null)
                {
                    saved_dockWnd.Activate();
                }
                User32.SetFocus(saved_hwnd);
            }
        }

        public bool CanEditSharedView(ViewTreeItemVM viewTreeItem)
        {
            return (viewTreeItem is ViewVM);
        }

        public void DeleteSharedView(ViewTreeItemVM viewTreeItem)
        {
            if (viewTreeItem is ViewVM)
            {
                string message_caption = Bim360ViewsPane.GetLocalisedString("Bim360Views_DeleteSharedView_Confirmation_Caption");
                string prompt = Bim360ViewsPane.GetLocalisedString("Bim360Views_DeleteSharedView_Confirmation_Format");

                // The confirmation defaults to No, so pressing Enter does not delete.
                if (NWMessageBox.Show(string.Format(prompt, viewTreeItem.Name),
                    message_caption, DialogButtons.YesNo, NWMessageBox.Icon.Question, DialogButtonID.Button2) == NWDialogResult.Yes)
                {
                    bool delete_success = false;
                    using (new WaitCursor())
                    {
                        delete_success = Bridge.TryDeleteView(Autodesk.Pelvotor.Api.Application.ActiveDocument, Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView,
                            viewTreeItem.Data);
                    }
                    if (!delete_success)
                    {
                        message_caption = Bim360ViewsPane.GetLocalisedString("Bim360Views_DeleteSharedView_Failure_Caption");
                        NWMessageBox.Show(Bim360ViewsPane.GetLocalisedString("Bim360Views_DeleteSharedView_Failure_Msg"),
                            message_caption, DialogButtons.OK, NWMessageBox.Icon.Error);
                    }
                    // Refresh follows any confirmed attempt; declining the prompt leaves the tree
                    // untouched.
                    ViewsAndMarkupsVMTree.GetInstance().RequestRefresh();
                }
            }
        }

        public bool CanDeleteSharedView(ViewTreeItemVM viewTreeItem)
        {
            return viewTreeItem is ViewVM;
        }
    }
#endregion

#region DockPane
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [Plugin("Bim360ViewsPane", "Pelvotor",
        DisplayName = "BIM 360 Shared Views (non-localized)")]
    [DockPanePlugin(275, 300, MinimumWidth = 275, MinimumHeight = 200,
        FixedSize = false, AutoScroll = true)]
    [Strings("Bim360.Feature.Plugin.name")]
    public class Bim360ViewsPane : WPFDockPanePlugin<Bim360ViewsPane>
    {
        private static Bim360ViewsPane s_plugin;

        public Bim360ViewsPane()
        {
            s_plugin = this;
        }

        /// <summary>
        /// The view model is created lazily once and kept in a static property shared by all pane
        /// instances.
        /// </summary>
        protected override BaseVM VM
        {
            get
            {
                if (ViewsPaneVM == null)
                {
                    ViewsPaneVM = new ViewsPaneVM();
                }
                return ViewsPaneVM;
            }
        }

        protected override System.Windows.FrameworkElement UI
        {
            // Each access builds a new panel instance.
            get { return new SharedViewsPanel(); }
        }

        protected override string DefaultHelpID
        {
            get { return "dlg_" + this.Id; }
        }

        internal static ViewsPaneVM ViewsPaneVM { get; private set; }
        internal static string PluginId
        {
            get { return @"Bim360ViewsPane.Pelvotor"; /* Not localized */}
        }

        internal static void Activate()
        {
            s_plugin.ActivatePane();
        }

        /// <summary>
        /// Falls back to the given default when the pane has not been constructed or the resource
        /// is missing or empty.
        /// </summary>
        internal static string GetLocalisedString(string resourceId, string defaultString)
        {
            if (s_plugin == null)
            {
                return defaultString;
            }
            string str = s_plugin.TryGetString(resourceId);
            if (string.IsNullOrEmpty(str))
            {
                return defaultString;
            }
            return str;
        }

        internal static string GetLocalisedString(string resourceId)
        {
            if (s_plugin == null)
            {
                // Before the pane exists every lookup returns the same placeholder text rather
                // than failing.
                return @"UNLOCALISED STRING";
            }
            return s_plugin.GetStringSafe(resourceId);
        }

        internal static string GetLocalisedStringOrNull(string resourceId)
        {
            if (s_plugin == null)
            {
                return null;
            }
            // Unlike the other overloads, a missing resource gives null here.
            return s_plugin.TryGetString(resourceId);
        }
    }
#endregion

#region DockPane Command
    [PluginLicense("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [Plugin("Bim360ViewsPaneCommand", "Pelvotor",
        DisplayName = "BIM 360 Shared Views")]
    [AddInPlugin(AddInLocation.AddIn,
        Icon = "BIM360_SharedViews_16.ico",
        LargeIcon = "BIM360_SharedViews_32.ico",
        LoadForCanExecute = true,
        CanToggle = true,
        Shortcut = "Ctrl+Shift+F11")]
    [Strings("Bim360.Feature.Plugin.name")]
    public class Bim360ViewsPaneCommand : DockPaneRibbonCommand
    {
        protected override string DockPanePluginID
        {
            get { return Bim360ViewsPane.PluginId; }
        }

        protected override string FallbackDockPanePluginName
        {
            // Used as the pane name when the pane plug-in cannot supply one itself.
            get { return Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Bim360ViewsPane.Pelvotor.DisplayName"); }
        }

        protected override string DefaultHelpID
        {
            get { return "cmd_" + this.Id; }
        }
    }
#endregion
}
