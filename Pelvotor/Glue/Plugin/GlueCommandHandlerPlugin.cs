/*
 * Registers the ribbon commands that open and append models through the shared GlueRestImpl
 * interface, and answers that interface's UI callbacks for save, publish, login failure,
 * compatibility prompts, icons and server region. The constructor stores the instance in a static
 * field for the string helpers and sets itself as the interface's UICallbacks target. It then
 * subscribes to the loaded account, project, file and models events and docks a status control.
 * Each loaded-item handler reads an id under a DataLockHelper lock and looks up its descriptor. If
 * the descriptor is not downloaded yet, the handler subscribes once to the matching collection
 * event, and that handler fills the cached value and unsubscribes. CanExecuteCommand only reads
 * these cached names and flags, while open and append both run ShowBIM360OpenAppendDialog, then
 * CheckGluingStatus, then the main document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

using Autodesk.Pelvotor.Gui.Roamer;

using Pelvotor.Glue.Rest;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using LcUResource = PelvoTor.clr.LcUResource;
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// ExecuteCommand and CanExecuteCommand switch on these command ids. Executing either label
    /// command reaches the default case of ExecuteCommand and throws ArgumentException, so the
    /// labels are display-only.
    /// </summary>
    [PluginAttribute("GlueCommandHandler", "Pelvotor")]
    [StringsAttribute("Glue.Plugin.name")]
    [RibbonLayoutAttribute("GlueRibbon.xaml")]
    [RibbonTabAttribute("Glue_BIM360Tab")]
    [CommandAttribute("Glue_Project_Label", LoadForCanExecute = true, CanToggle = false)]
    [CommandAttribute("Glue_Project", LoadForCanExecute = true, CanToggle = false)]
    [CommandAttribute("Glue_Model_Label", LoadForCanExecute = true, CanToggle = false)]
    [CommandAttribute("Glue_Model", LoadForCanExecute = true, CanToggle = false, Shortcut = "Ctrl+B")]
    [CommandAttribute("Glue_OpenModel", LoadForCanExecute = true, CanToggle = false)]
    [CommandAttribute("Glue_Admin", LoadForCanExecute = true, CanToggle = false)]
    [CommandAttribute("Glue_Append", LoadForCanExecute = true, CanToggle = false)]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    public class GlueCommandHandlerPlugin : CommandHandlerPlugin, IGlueRestUIProxy
    {
        /// <summary>
        /// Holds the most recently constructed instance. The static GetLocalisedString helpers use
        /// it to reach the plugin's string lookup, and they return fallbacks while it is null.
        /// </summary>
        static GlueCommandHandlerPlugin s_plugin = null;

        // Dynamic help id header
        const string GLUE_COMMANDS_HELP_ID = "cmd_GlueCommandHandler.Pelvotor.";

        /// <summary>
        /// True while OnProjectsChanged is attached to ProjectsChanged. Repeated loaded-project
        /// events then add the handler only once, and the flag is cleared when that handler
        /// detaches itself.
        /// </summary>
        private bool m_watching_projects_download;
        /// <summary>
        /// Same guard for OnModelsChanged, which is attached to both ModelsChanged and
        /// MergedModelsChanged at the same time.
        /// </summary>
        private bool m_watching_models_download;
        /// <summary>
        /// Cached by OnLoadedProjectChanged so the deferred OnProjectsChanged and OnModelsChanged
        /// can retry their lookups later. Guid.Empty means no project is loaded.
        /// </summary>
        private Guid m_loadedProjectId = Guid.Empty;
        /// <summary>
        /// Cached by OnLoadedFileChanged for the deferred OnModelsChanged retry. Guid.Empty means
        /// no file is loaded.
        /// </summary>
        private Guid m_loadedFileId = Guid.Empty;

        public GlueCommandHandlerPlugin()
        {
            // Assigned before anything else, so the static string helpers can find this instance
            // during the rest of construction.
            s_plugin = this;

            // set a callback reference to this plugin from the API plugin
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;

            // interop interface as IGlueRestUIProxy to make the interop calls - this makes the rest interface calls more verbose but 
            // gives us clear demarcation about what use should/ shouldn't be callling directly in the plugin
            iface.UICallbacks = this;

            // Get the last active project name

            LastActiveProjectName = string.Empty;

            // The helper is disposed at the end of the block. Every read of interface data in this
            // class passes lock1.Lock from such a scope.
            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                // Seeds the fallback label that Glue_Project shows when no project is active and
                // no Glue models are loaded.
                LastActiveProjectName = iface.GetPersistedProjectName(lock1.Lock);
            }

            // watch for account changes so that we can update the admin command

            iface.LoadedAccountChanged += OnLoadedAccountChanged;

            // watch for project changes so that we can update the button name

            iface.LoadedProjectChanged += OnLoadedProjectChanged;

            // watch for model changes so that we can update the button name

            iface.LoadedFileChanged += OnLoadedFileChanged;
            // Subscribing does not run the handlers. Until the first event fires, ActiveProject is
            // null and ActiveFileName is null, and the label code treats null the same as empty
            // via string.IsNullOrEmpty.
            iface.LoadedModelsChanged += OnLoadedModelsChanged;

            // add the dock bar control

            Autodesk.Pelvotor.Gui.Roamer.MainWindow.GetInstance().AddWPFStatusControl(MakeGlueStatusControls());

            // initialise opening options

            OpenModeHint = null;
        }

        /// <summary>
        /// Returns 0 for every handled command and throws for any other id. OpenModeHint is set
        /// before OpenFromGlue because ShowBIM360OpenAppendDialog passes it to the window to choose
        /// the first pane. The value is never reset afterwards, so Glue_Append also opens on the
        /// pane chosen by the last open command, or on no hint before any open command has run.
        /// </summary>
        public override int ExecuteCommand(string commandId, params string[] parameters)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;

            // Without the interface neither the dialogs nor the lookups can run, so this fails
            // loudly instead of returning a status.
            if (iface == null)
            {
                throw new InvalidOperationException("No Interop.LcGrInterface, Glue.Rest.Impl.plugin must be initialised first.");
            }

            switch (commandId)
            {
                case "Glue_Project":
                    OpenModeHint = GluePluginMainWindow.PaneConfig.OpenProject;
                    OpenFromGlue(iface);
                    break;
                // Both model commands share the OpenModels pane and the same open path.
                case "Glue_Model":
                case "Glue_OpenModel":
                    OpenModeHint = GluePluginMainWindow.PaneConfig.OpenModels;
                    OpenFromGlue(iface);
                    break;
                case "Glue_Admin":
                    LaunchAdmin();
                    break;
                case "Glue_Append":
                    AppendFromGlue(iface);
                    break;
                // Dumps the interface's collected errors into a message box.
                case "Glue_ErrorWindow":
                    ShowErrorDialog(iface);
                    break;
                default:
                    throw new ArgumentException("Unknown Glue Plugin Command.", "parameters[0]");
            }

            return 0;
        }

        /// <summary>
        /// Starts from visible, enabled and unchecked, and each case changes only what it needs.
        /// </summary>
        public override CommandState CanExecuteCommand(string commandId)
        {
            CommandState state = new CommandState();
            state.IsVisible = true;
            state.IsChecked = false;
            state.IsEnabled = true;

            switch (commandId)
            {
                // Connect to project has a special display name

                case "Glue_Project":
                    {
                        // Worked cases when no project is active: in a compatible state with Glue
                        // models loaded the label is the localised untitled string; in a
                        // compatible state with no models it is LastActiveProjectName. In an
                        // incompatible state projName stays empty, and the final assignment below
                        // makes the label blank.
                        string projName = ActiveProjectName;

                        if (string.IsNullOrEmpty(projName))
                        {
                            if (IsGlueCompatibleState())
                            {
                                if (HasLoadedGlueModels)
                                {
                                    projName = LcUResource.FindString("lcopkernel_untitled");
                                }
                                else
                                {
                                    projName = LastActiveProjectName;
                                }
                            }
                            else
                            {
                                state.OverrideDisplayName = string.Empty;
                            }
                        }

                        state.OverrideDisplayName = projName;

                        break;
                    }

                // Connect to model has a special display name

                case "Glue_Model":
                    {
                        // The label is the active file name. Without one it is the untitled string
                        // if Glue models are loaded, otherwise empty, which also replaces a null
                        // name with an empty one.
                        string modelFilename = ActiveFileName;
 
                        if (string.IsNullOrEmpty(modelFilename))
                        {
                            if (HasLoadedGlueModels)
                            {
                                modelFilename = LcUResource.FindString("lcopkernel_untitled");
                            }
                            else
                            {
                                modelFilename = string.Empty;
                            }
                        }

                        state.OverrideDisplayName = modelFilename;

                        break;
                    }
                // Account/ project admin

                case "Glue_Admin":
                    {
                        // Cached by OnLoadedAccountChanged and OnAccountsChanged; the value is
                        // false until the account descriptor is known.
                        state.IsEnabled = IsAdminEnabled;
                        break;
                    }
                // Appending is only available when the current model is compatible with Glue

                case "Glue_Append":
                    {
                        // Uses the same compatibility test as the project label.
                        state.IsEnabled = CanAppendFromGlue();
                        break;
                    }
                case "Glue_ErrorWindow":
                    {
                        // Unlike the other cases, this case needs the interface and throws when it
                        // is missing.
                        GlueRestImpl iface = GlueRestImpl.CSharpInstance;

                        if (iface == null)
                        {
                            throw new InvalidOperationException("No Interop.LcGrInterface, Glue.Rest.Impl.plugin must be initialised first.");
                        }

                        using (DataLockHelper p_lock = new DataLockHelper(iface))
                        {
                            // Enabled only when at least one error is stored.
                            bool has_errors = iface.GetNumErrors(p_lock.Lock) > 0;
                            state.IsEnabled = has_errors;
                        }
                        break;
                    }
                // Labels keep the default state

                case "Glue_Project_Label":
                case "Glue_Model_Label":
                default:
                    break;
            }

            return state;
        }

        public override bool CanExecuteRibbonTab(string commandId)
        {
            // The whole ribbon tab depends on this one option.
            return LcUOption.GetBoolean("general.bim360.show_ribbon");
        }


        /// <summary>
        /// Ignore status, try to load help
        /// </summary>
        public override bool TryShowCommandHelp(string name)
        {
            // Cleared first so this explicit help request is not suppressed by an earlier ignore
            // setting.
            Autodesk.Pelvotor.Gui.NWHelp.IgnoreHelpRequest = false;
            // Help ids are the fixed prefix plus the command name, for example
            // "cmd_GlueCommandHandler.Pelvotor.Glue_Admin".
            return Autodesk.Pelvotor.Gui.NWHelp.ShowHelp(Autodesk.Pelvotor.Gui.NWHelp.DefaultHelpFile, GLUE_COMMANDS_HELP_ID + name);
        }

        /// <summary>
        /// Set only by the project handlers. Null means either no project is loaded or its
        /// descriptor has not downloaded yet.
        /// </summary>
        LcGrProjectDesc ActiveProject { get; set; }
        /// <summary>
        /// Updated whenever a project resolves but never cleared on unload, so it outlives the
        /// active project and serves as the label fallback.
        /// </summary>
        string LastActiveProjectName { get; set; }
        string ActiveProjectName
        {
            get
            {
                return ((ActiveProject != null) ? ActiveProject.Name : string.Empty);
            }
        }

        /// <summary>
        /// Three outcomes are possible. With no loaded id, ActiveProject becomes null. With an id
        /// whose descriptor is found, ActiveProject and LastActiveProjectName are set. With an id
        /// whose descriptor is not yet available, ActiveProject is null and OnProjectsChanged is
        /// attached to retry after the project list changes.
        /// </summary>
        void OnLoadedProjectChanged()
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                m_loadedProjectId = iface.GetLoadedProject(lock1.Lock);

                LcGrProjectDesc project = null;

                if (m_loadedProjectId != Guid.Empty)
                {
                    project = iface.FindProject(m_loadedProjectId, lock1.Lock);

                    if (project == null)
                    {
                        if (!m_watching_projects_download)
                        {
                            iface.ProjectsChanged += OnProjectsChanged;
                            m_watching_projects_download = true;
                        }

                        ActiveProject = null;
                        return;
                    }

                    ActiveProject = project;
                    LastActiveProjectName = ActiveProjectName;
                    return;
                }
                else
                {
                    ActiveProject = null;
                }
            }
        }

        /// <summary>
        /// Retries with the cached id on every projects change. If the descriptor is still missing
        /// it returns and stays subscribed; on success it fills both project values and detaches.
        /// </summary>
        void OnProjectsChanged(LcGrChangeDesc desc)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            LcGrProjectDesc project_desc = null;

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                project_desc = iface.FindProject(m_loadedProjectId, lock1.Lock);
                if (project_desc == null)
                {
                    return;
                }
            }

            ActiveProject = project_desc;
            LastActiveProjectName = project_desc.Name;
            // Detaching happens after the lock scope has ended, so each later projects change no
            // longer triggers a lookup.
            iface.ProjectsChanged -= OnProjectsChanged; ;
            m_watching_projects_download = false;

        }

        /// <summary>
        /// Returns true only for CanSave or NoModels from CanSaveToGlue on the main document's
        /// state. Every other status, and a missing interface, counts as incompatible.
        /// </summary>
        bool IsGlueCompatibleState()
        {
            LcGrInterface iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return false;
            }

            LcGrInterfaceSavableStatus status = iface.CanSaveToGlue(Autodesk.Pelvotor.Api.Application.MainDocument.State);
            if (status == LcGrInterfaceSavableStatus.CanSave || status == LcGrInterfaceSavableStatus.NoModels)
            {
                return true;
            }

            return false;
        }

        string ActiveFileName { get; set; }
        bool HasLoadedGlueModels { get; set; }
        /// <summary>
        /// The file lookup needs the project id cached by OnLoadedProjectChanged. It tries the
        /// regular models first and then the merged models. If the project id is empty or neither
        /// lookup finds the file, the name is blanked and OnModelsChanged is attached to retry.
        /// </summary>
        void OnLoadedFileChanged()
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                Guid loadedModelId = iface.GetLoadedFile(lock1.Lock);
                m_loadedFileId = loadedModelId;

                if (loadedModelId != Guid.Empty)
                {
                    if (m_loadedProjectId != Guid.Empty)
                    {
                        LcGrFileDesc file = iface.FindModel(loadedModelId, m_loadedProjectId, lock1.Lock);

                        if (file == null)
                        {
                            file = iface.FindMergedModel(loadedModelId, m_loadedProjectId, lock1.Lock);
                        }

                        if (file != null)
                        {
                            ActiveFileName = file.Name;
                            return;
                        }
                    }

                    if (!m_watching_models_download)
                    {
                        // One handler serves both collections because the loaded file may turn out
                        // to be either a model or a merged model.
                        iface.ModelsChanged += OnModelsChanged;
                        iface.MergedModelsChanged += OnModelsChanged;
                        m_watching_models_download = true;
                    }

                    ActiveFileName = string.Empty;
                    return;
                }
                else
                {
                    ActiveFileName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Feeds the untitled fallback used by both the project and model labels.
        /// </summary>
        void OnLoadedModelsChanged()
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                HasLoadedGlueModels = iface.HasAnyGlueModelOpen(lock1.Lock);
            }
        }

        /// <summary>
        /// Runs on every change to either collection while attached. It needs both cached ids to be
        /// set, uses the same model-then-merged-model lookup, and stays subscribed until a
        /// descriptor is found.
        /// </summary>
        void OnModelsChanged(LcGrChangeDesc desc)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            LcGrFileDesc file_desc = null;

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                if (m_loadedProjectId != Guid.Empty && m_loadedFileId != Guid.Empty)
                {
                    file_desc = iface.FindModel(m_loadedFileId, m_loadedProjectId, lock1.Lock);

                    if (file_desc == null)
                    {
                        file_desc = iface.FindMergedModel(m_loadedFileId, m_loadedProjectId, lock1.Lock);
                    }
                }
            }

            if (file_desc == null)
            {
                return;
            }

            ActiveFileName = file_desc.Name;

            // Both events are detached together because both were attached together in
            // OnLoadedFileChanged.
            iface.ModelsChanged -= OnModelsChanged;
            iface.MergedModelsChanged -= OnModelsChanged;
            m_watching_models_download = false;
        }

        // Choice of which pane to open first

        public GluePluginMainWindow.PaneConfig? OpenModeHint { get; set; }

        /// <summary>
        /// Flow: log in, show the open dialog, then act on its exit status. OK checks and opens the
        /// chosen URIs, LocalFileNew clears the document, LocalFileOpen runs the host's file-open
        /// command, and Cancel does nothing.
        /// </summary>
        void OpenFromGlue(GlueRestImpl iface)
        {
            // Any login result other than Success ends the command here.
            if (iface.OnDemandLogIn() != LcGrInterfaceLogInResult.Success)
            {
                return;
            }

            GluePluginMainWindowVM.DisplayMode mode = GluePluginMainWindowVM.DisplayMode.Open;

            List<string> selectedFileUris = new List<string>();
            // The list is filled only when the dialog closes with a true result; the exit status
            // comes from the view model in every case.
            GluePluginMainWindowVM.ExitStatus result = ShowBIM360OpenAppendDialog(iface, mode, ref selectedFileUris);

            switch (result)
            {
                case GluePluginMainWindowVM.ExitStatus.OK:
                    {
                        // A false result means the save prompt for the current file was cancelled,
                        // so the current document is left untouched.
                        if (!Autodesk.Pelvotor.OdViewDll.Bridge.SaveIfModified())
                        {
                            // this is for the save current file dialog (we return after this)
                            return;
                        }

                        // One progress scope covers the status checks and the open, and it is
                        // disposed when the block ends.
                        using (Autodesk.Pelvotor.Gui.Common.ProgressHelper helper = new Autodesk.Pelvotor.Gui.Common.ProgressHelper(Autodesk.Pelvotor.Api.Application.MainDocument))
                        {
                            Progress progress = helper.Progress;
                            LcGrSynchContext syncContext = new LcGrSynchContext();

                            bool is_merged_model;
                            LcGrFileDescParseStatus parse_status = CheckGluingStatus(selectedFileUris, progress, syncContext, out is_merged_model);
                            if (progress != null && progress.IsCanceled)
                            {
                                return;
                            }

                            GlueRestImpl iface_local = GlueRestImpl.CSharpInstance;

                            // An incomplete merged model can only be opened at an earlier state.
                            // If the user accepts, the first URI is replaced by the URI of the
                            // latest completed aggregate version and the status is checked again.
                            // Cancel ends the command.
                            if (parse_status == LcGrFileDescParseStatus.ParseStatusIncomplete && is_merged_model)
                            {
                                string message = LcUResource.FindStringRequired("lcodpgluerest_gluing_merged_model_incomplete");
                                if (Autodesk.Pelvotor.Gui.NWMessageBox.Show(message, Autodesk.Pelvotor.Gui.Interface.DialogButtons.OKCancel) == Autodesk.Pelvotor.Gui.Interface.NWDialogResult.Cancel)
                                {
                                    return;
                                }

                                // we have to get the latest cpmpleted version of the model instead

                                LcGrUriDesc ids = new LcGrUriDesc();
                                string accountName;
                                iface_local.ParseUri(selectedFileUris[0], ids, out accountName);

                                Guid latest_completed_aggV_id = iface_local.GetLatestCompletedAggregateVersion(ids);

                                if (latest_completed_aggV_id == Guid.Empty)
                                {
                                    // Forcing an error status makes GetParseStatusMessage below
                                    // produce a message, which stops the open.
                                    parse_status = LcGrFileDescParseStatus.ParseStatusError;
                                }
                                else
                                {
                                    string latest_completed_aggV_uri = "";
                                    ids.VersionId = latest_completed_aggV_id;
                                    iface_local.UriForResourceVersion(ids, accountName, out latest_completed_aggV_uri);
                                    selectedFileUris[0] = latest_completed_aggV_uri;

                                    parse_status = CheckGluingStatus(selectedFileUris, progress, syncContext, out is_merged_model);
                                }
                            }

                            if (progress != null && progress.IsCanceled)
                            {
                                return;
                            }

                            string errorText;
                            // A non-empty message means the status blocks opening, so it is shown
                            // as a warning and nothing is loaded.
                            iface_local.GetParseStatusMessage(parse_status, out errorText);
                            if (!string.IsNullOrEmpty(errorText))
                            {
                                Autodesk.Pelvotor.Gui.NWMessageBox.Show(errorText, Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                                return;
                            }

                            // With two or more URIs, the document is cleared and all files are
                            // appended. The recent-files list is updated only when that append
                            // succeeds. One URI is opened directly, and an empty list does
                            // nothing.
                            if (selectedFileUris.Count > 1)
                            {
                                // merged models
                                Autodesk.Pelvotor.Api.Application.MainDocument.Clear();
                                if (Autodesk.Pelvotor.Api.Application.MainDocument.TryAppendFiles(selectedFileUris))
                                {
                                    foreach (string file in selectedFileUris)
                                    {
                                        Autodesk.Pelvotor.Gui.Command.MRUList.Instance.Add(file);
                                    }
                                }
                            }
                            else if (selectedFileUris.Count != 0)
                            {
                                // single model
                                Autodesk.Pelvotor.Api.Application.MainDocument.TryOpenFile(selectedFileUris[0]);
                            }
                        }
                    }
                    break;
                case GluePluginMainWindowVM.ExitStatus.LocalFileNew:
                    {
                        // Same save prompt as the OK path, done before the document is cleared.
                        if (!Autodesk.Pelvotor.OdViewDll.Bridge.SaveIfModified())
                        {
                            // this is for the save current file dialog (we return after this)
                            return;
                        }

                        Autodesk.Pelvotor.Api.Application.MainDocument.Clear();
                        break;
                    }
                case GluePluginMainWindowVM.ExitStatus.LocalFileOpen:
                    {
                        // call the standard local OpenFile method

                        Autodesk.Pelvotor.Gui.Command.ToggleCommand cmd = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand("RoamerGUI_FILE_OPEN") as Autodesk.Pelvotor.Gui.Command.ToggleCommand;
                        // If the host command cannot be found as a ToggleCommand, the choice is
                        // silently ignored.
                        if (cmd != null)
                        {
                            cmd.Execute(null, LcUCIPExecutionContext.eGUI);
                        }
                    }
                    break;
                case GluePluginMainWindowVM.ExitStatus.Cancel:
                default:
                    break;
            }
        }

        // see whether the 'Glue_Admin' command is currently visible/ active - it should only be visible when the Glue account that the
        // current user is logged ion under has admin status

        private bool IsAdminEnabled { get; set; }
        /// <summary>
        /// Kept between OnLoadedAccountChanged and the deferred OnAccountsChanged retry. An empty
        /// id means no account is loaded.
        /// </summary>
        private string m_loadedAccountId = string.Empty;
        /// <summary>
        /// Guards against attaching OnAccountsChanged more than once, like the project and model
        /// flags.
        /// </summary>
        private bool m_watching_accounts_download;
        /// <summary>
        /// Follows the same deferred pattern as the project handler. Admin is disabled when no
        /// account is loaded or its descriptor has not downloaded yet; otherwise IsAdmin on the
        /// descriptor decides.
        /// </summary>
        void OnLoadedAccountChanged()
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                // this is an 'out' parameter so we have to get it once to iniitialise it - (it gets reset by FindAccount)

                iface.GetLoadedAccount(out m_loadedAccountId, lock1.Lock);

                if (!string.IsNullOrEmpty(m_loadedAccountId))
                {
                    LcGrAccountDesc account = iface.FindAccount(m_loadedAccountId, lock1.Lock);
                    if (account == null)
                    {
                        if (!m_watching_accounts_download)
                        {
                            iface.AccountsChanged += OnAccountsChanged;
                            m_watching_accounts_download = true;
                        }

                        IsAdminEnabled = false;
                        return;
                    }

                    IsAdminEnabled = iface.IsAdmin(account);
                    return;
                }
                else
                {
                    IsAdminEnabled = false;
                }
            }
        }

        /// <summary>
        /// Retries the cached account id on each accounts change. It sets the admin flag and
        /// detaches once the descriptor appears, and otherwise stays subscribed.
        /// </summary>
        private void OnAccountsChanged(LcGrChangeDesc desc)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return;
            }

            LcGrAccountDesc account;

            using (DataLockHelper lock1 = new DataLockHelper(iface))
            {
                account = iface.FindAccount(m_loadedAccountId, lock1.Lock);
                if (account == null)
                {
                    return;
                }
            }

            IsAdminEnabled = iface.IsAdmin(account);

            iface.AccountsChanged -= OnAccountsChanged;
            m_watching_accounts_download = false;
        }

        void LaunchAdmin()
        {
            // Requires an active project with a non-empty account id. LaunchAdminForProject
            // repeats the check with IsNullOrEmpty, which also covers a null id.
            if (this.ActiveProject == null || this.ActiveProject.AccountId == string.Empty)
            {
                return;
            }

            LaunchAdminForProject(this.ActiveProject);
        }

        /// <summary>
        /// Builds the admin server address plus "/admin/{AccountId}/{project Id}?force_sso=1",
        /// signs it, and hands it to Process.Start. For account "a1", the path is "/admin/a1/"
        /// followed by the project Guid.
        /// </summary>
        internal static void LaunchAdminForProject(LcGrProjectDesc project)
        {
            if (string.IsNullOrEmpty(project.AccountId))
            {
                return;
            }

            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            iface.GetOAuthServer();

            // force_sso=1 is similar to auto_signin, but works better with super admin users and may become the standards in the future
            // no harm in including this flag for both versions
            string url = "/admin/" + project.AccountId + "/" + project.Id.ToString();
            string object_id = Autodesk.Pelvotor.OdViewDll.AppFrameBridge.SignUrl(iface.GetAdminServer() + url + "?force_sso=1");

            try
            {
                // Process.Start hands the signed string to the shell. Any exception from it is
                // turned into a message box rather than propagating to the command.
                System.Diagnostics.Process.Start(object_id);
            }
            catch (Exception)
            {
                Autodesk.Pelvotor.Gui.NWMessageBox.Show(LcUResource.FindString("GluePlugin_ErrorVisitingAdminSite",
                                          "An unexpected error occurred attempting to visit the admin site*"));
            }
        }

        // Append
        void AppendFromGlue(GlueRestImpl iface)
        {
            // Same login gate as OpenFromGlue.
            if (iface.OnDemandLogIn() != LcGrInterfaceLogInResult.Success)
            {
                return;
            }

            // AppendLocal means the user chose a local file in the dialog. AppendDone and
            // AppendCancel need nothing more here.
            if (AppendFromGlueImpl(iface) == LcGrInterfaceAppendStatus.AppendLocal)
            {
                // save current file and append selected file
                Autodesk.Pelvotor.OdViewDll.Bridge.DoAppend();
            }
        }

        private bool CanAppendFromGlue()
        {
            return IsGlueCompatibleState();
        }

        /// <summary>
        /// OK checks the chosen URIs and opens or appends them. LocalFileAppend and Cancel return
        /// their statuses at once, and every other path ends in AppendDone, including a parse
        /// warning, which shows a message and breaks out.
        /// </summary>
        LcGrInterfaceAppendStatus AppendFromGlueImpl(GlueRestImpl iface)
        {
            GluePluginMainWindowVM.DisplayMode mode = GluePluginMainWindowVM.DisplayMode.AppendOrMerge;
            List<string> selectedFileUris = new List<string>();

            GluePluginMainWindowVM.ExitStatus result = ShowBIM360OpenAppendDialog(iface, mode, ref selectedFileUris);

            switch (result)
            {
                case GluePluginMainWindowVM.ExitStatus.OK:
                    {
                        using (Autodesk.Pelvotor.Gui.Common.ProgressHelper helper = new Autodesk.Pelvotor.Gui.Common.ProgressHelper(Autodesk.Pelvotor.Api.Application.MainDocument))
                        {
                            Progress progress = helper.Progress;
                            LcGrSynchContext syncContext = new LcGrSynchContext();

                            bool is_merged_model;

                            LcGrFileDescParseStatus parse_status = CheckGluingStatus(selectedFileUris, progress, syncContext, out is_merged_model);
                            if (progress != null && progress.IsCanceled)
                            {
                                return LcGrInterfaceAppendStatus.AppendCancel;
                            }

                            GlueRestImpl iface_local = GlueRestImpl.CSharpInstance;

                            string errorText;
                            iface_local.GetParseStatusMessage(parse_status, out errorText);
                            if (!string.IsNullOrEmpty(errorText))
                            {
                                Autodesk.Pelvotor.Gui.NWMessageBox.Show(errorText, Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                                break;
                            }

                            //Single model / merged model
                            if (selectedFileUris.Count == 1 && Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
                            {
                                // Exactly one URI into a clear document is opened rather than
                                // appended. Several URIs, or any URI into a non-empty document,
                                // are appended.
                                Autodesk.Pelvotor.Api.Application.MainDocument.TryOpenFile(selectedFileUris[0]);
                            }
                            else
                            {
                                Autodesk.Pelvotor.Api.Application.MainDocument.TryAppendFiles(selectedFileUris);
                            }
                        }
                    }
                    break;

                case GluePluginMainWindowVM.ExitStatus.LocalFileAppend:
                    {
                        // We cannot call wrapper because we need the status
                        return LcGrInterfaceAppendStatus.AppendLocal;
                    }
                case GluePluginMainWindowVM.ExitStatus.Cancel:
                    {
                        // return and do not close launcher
                        return LcGrInterfaceAppendStatus.AppendCancel;
                    }
            }

            return LcGrInterfaceAppendStatus.AppendDone;
        }

        /// <summary>
        /// Shared by open and append. The window gets OpenModeHint to pick its first pane and is
        /// owned by the host's main window handle through WindowInteropHelper; ShowDialog blocks
        /// until the window closes. On a true result each selected model is resolved to a version
        /// URI. The exit status is read from the view model before it is disposed.
        /// </summary>
        GluePluginMainWindowVM.ExitStatus ShowBIM360OpenAppendDialog(GlueRestImpl iface, GluePluginMainWindowVM.DisplayMode displayMode, ref List<string> selectedFileUris)
        {
            GluePluginMainWindowVM.ExitStatus dialogResult = GluePluginMainWindowVM.ExitStatus.Cancel;

            GluePluginMainWindowVM vm = new GluePluginMainWindowVM(displayMode);
            GluePluginMainWindow dialog = new GluePluginMainWindow(vm, OpenModeHint);

            // set modeless parent window
            dialog.ShowInTaskbar = false;
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(dialog);
            helper.Owner = Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm.ApplicationMainWnd.Handle;
            var dialogOK = dialog.ShowDialog();

            if (dialogOK.HasValue && dialogOK.Value)
            {
                // Every selected model is looked up in the selected project, and MergedModelVM
                // entries are searched among the merged models.
                Guid projectId = vm.SelectedProject.Id;

                foreach (ModelVM model in vm.SelectedModels)
                {
                    string fileUri = string.Empty;

                    using (DataLockHelper lock1 = new DataLockHelper(iface))
                    {
                        LcGrFileDesc file = null;

                        if (model is MergedModelVM)
                        {
                            file = iface.FindMergedModel(model.Id, projectId, lock1.Lock);
                        }
                        else
                        {
                            file = iface.FindModel(model.Id, projectId, lock1.Lock);
                        }

                        // URIs that come back empty are not added, so the list can hold fewer
                        // entries than were selected.
                        iface.UriForResourceVersion(file.Ids, file.Name, out fileUri);
                        if (!string.IsNullOrEmpty(fileUri))
                        {
                            selectedFileUris.Add(fileUri);
                        }
                    }
                }
            }

            dialogResult = vm.Result;
            vm.Dispose();

            return dialogResult;
        }

        /// <summary>
        /// Parses each URI in order. The first merged-model URI ends the loop and returns its own
        /// status, ignoring the rest. Otherwise all descriptors are checked together. For [A, B]
        /// both go to CheckModelVersionParseStatuses; for an empty list that call receives an empty
        /// list and is_merged_model is false.
        /// </summary>
        LcGrFileDescParseStatus CheckGluingStatus(List<string> uris, Progress progress, LcGrSynchContext sync_context, out bool is_merged_model)
        {
            GlueRestImpl iface_local = GlueRestImpl.CSharpInstance;

            List<LcGrUriDesc> srcIds = new List<LcGrUriDesc>();

            for (int i = 0; i < uris.Count; i++)
            {
                string uri = uris[i];
                LcGrUriDesc ids = new LcGrUriDesc();
                string accountName;
                iface_local.ParseUri(uri, ids, out accountName);

                if (ids.UriType == LcGrUriDescUriType.MergedModel)
                {
                    is_merged_model = true;
                    return iface_local.CheckMergedModelVersionParseStatus(ids, progress, sync_context);
                }

                srcIds.Add(ids);
            }

            is_merged_model = false;
            return iface_local.CheckModelVersionParseStatuses(srcIds, progress, sync_context);
        }

        #region IGlueRestUIProxy

        /// <summary>
        /// Callback entry into the same append path as the ribbon command, but without the login
        /// step. AppendLocal is returned to the caller instead of being acted on.
        /// </summary>
        public LcGrInterfaceAppendStatus DoGlueAppend()
        {
            return AppendFromGlueImpl(GlueRestImpl.CSharpInstance);
        }

        #region Save BIM360

        /// <summary>
        /// Save As targets a merged model. The filename starts empty and is set only when the
        /// dialog exits with OK.
        /// </summary>
        public LcGrInterfaceNewFilenameStatus GetFileSaveParameters(LcGrUriDesc uriDesc, out string filename)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            uriDesc.UriType = LcGrUriDescUriType.MergedModel;
            filename = string.Empty;
            return ShowBIM360SavePublishDialog(iface, GluePluginMainWindowVM.DisplayMode.SaveAs, uriDesc, ref filename);  ;
        }

        public LcGrInterfaceNewFilenameStatus GetFilePublishParameters(LcGrUriDesc uriDesc, out string filename)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            // Publish targets a plain model and otherwise follows the same dialog path as Save As.
            uriDesc.UriType = LcGrUriDescUriType.Model;
            filename = string.Empty;
            return ShowBIM360SavePublishDialog(iface, GluePluginMainWindowVM.DisplayMode.Publish, uriDesc, ref filename);
        }

        #endregion

        /// <summary>
        /// Returns false only when the user answers No. Any reason not matched here shows an empty
        /// message and is still asked as a yes/no question.
        /// </summary>
        public bool ConfirmGlueCompatibility(LcGrInterfaceCompatWarnReason reason)
        {
            string resourceString = "";

            // load the relevent warning text
            switch (reason)
            {
                case LcGrInterfaceCompatWarnReason.CompatLocal:
                    resourceString = GetStringSafe("GluePlugin_CompatWarn_Local");
                    break;
                case LcGrInterfaceCompatWarnReason.CompatSort:
                    resourceString = GetStringSafe("GluePlugin_CompatWarn_Sort");
                    break;
                case LcGrInterfaceCompatWarnReason.CompatSheet:
                    resourceString = GetStringSafe("GluePlugin_CompatWarn_Sheet");
                    break;
            }

            return (Autodesk.Pelvotor.Gui.NWMessageBox.Show(resourceString, Autodesk.Pelvotor.Gui.Interface.DialogButtons.YesNo) != Autodesk.Pelvotor.Gui.Interface.NWDialogResult.No);
        }

        public void ShowLogInFailure(LcGrInterfaceLogInResult login_result)
        {
            GlueRestImpl iface = GlueRestImpl.CSharpInstance;

            // The interface supplies the text for every result; the switch only decides how, or
            // whether, it is shown.
            string failureMessage = "";
            iface.GetLogInFailMessage(login_result, ref failureMessage);

            switch (login_result)
            {
                case LcGrInterfaceLogInResult.NoGlueAuthorisation:
                case LcGrInterfaceLogInResult.Forbidden:
                case LcGrInterfaceLogInResult.TemporaryError:
                case LcGrInterfaceLogInResult.RetryLogIn:
                case LcGrInterfaceLogInResult.NoA360Authorisation:
                    // Display error message only
                    Autodesk.Pelvotor.Gui.NWMessageBox.Show(failureMessage);
                    break;
                // On Yes, the updates page opens only if the interface says it can show it;
                // otherwise a not-found message is shown instead.
                case LcGrInterfaceLogInResult.NeedA360Production:
                    // Offer to show the available software updates page
                    if (Autodesk.Pelvotor.Gui.NWMessageBox.Show(failureMessage, Autodesk.Pelvotor.Gui.Interface.DialogButtons.YesNo) == Autodesk.Pelvotor.Gui.Interface.NWDialogResult.Yes)
                    {
                        if (!iface.CanShowSoftwareUpdates())
                        {
                            // CanShowSoftwareUpdates() checks whether AppManager plugin is also installed

                            Autodesk.Pelvotor.Gui.NWMessageBox.Show(LcUResource.FindString("lcodpgluerest_app_manager_not_found"));
                            break;
                        }

                        iface.ShowSoftwareUpdates();
                    }
                    break;
                // Unlike the other results, this one surfaces as an exception carrying the
                // interface's message.
                case LcGrInterfaceLogInResult.InternalError:
                    {
                        // internal errors messages get passed back from the login REST code to show deeper install errors during trouble shooting
                        throw new InvalidOperationException(failureMessage);
                    }
                default:
                    // Error messages that reached here are already displayed by cyrus-core
                    // Login screens and splash screens encountered Login_In_Progress
                    // Login dialog cancelation and praesidium login failure do not show any message
                    break;
            }
        }

        /// <summary>
        /// Merged models get the merged-model icon pair, and every other URI type gets the model
        /// pair.
        /// </summary>
        public void GetIconPaths(LcGrUriDesc ids, out string large_icon, out string small_icon)
        {
            if (ids.UriType == LcGrUriDescUriType.MergedModel)
            {
                // BIM360 icons for merged model

                LcUResource.FindDataFile("Images", "BIM360_MMLarge.ico", out large_icon);
                LcUResource.FindDataFile("Images", "BIM360_MMSmall.ico", out small_icon);
            }
            else
            {
                // BIM360 icons for model

                LcUResource.FindDataFile("Images", "BIM360_MLarge.ico", out large_icon);
                LcUResource.FindDataFile("Images", "BIM360_MSmall.ico", out small_icon);
            }

        }

        #region IGlueRestUIProxy Utility

        /// <summary>
        /// The ShowDialog return value is ignored, and vm.Result decides the outcome. OK fills
        /// account and project ids. If a model is selected, its ResourceId and VersionId are added
        /// and the status is Update; otherwise the status is New, with ParentId set when a folder
        /// is selected. Any exit status not handled here stays NewFilenameCancel.
        /// </summary>
        LcGrInterfaceNewFilenameStatus ShowBIM360SavePublishDialog(GlueRestImpl iface, GluePluginMainWindowVM.DisplayMode displayMode, LcGrUriDesc uriDesc, ref string filename)
        {
            // Create handler and views
            GluePluginMainWindowVM vm = new GluePluginMainWindowVM(displayMode);
            GluePluginMainWindow dialog = new GluePluginMainWindow(vm);

            // set modeless parent window
            dialog.ShowInTaskbar = false;
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(dialog);
            helper.Owner = Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm.ApplicationMainWnd.Handle;

            dialog.ShowDialog();

            LcGrInterfaceNewFilenameStatus status = LcGrInterfaceNewFilenameStatus.NewFilenameCancel;

            GluePluginMainWindowVM.ExitStatus result = vm.Result;
            switch (result)
            {
                case GluePluginMainWindowVM.ExitStatus.OK:
                    // BIM360 Save or Publish

                    //fill the file uri desc
                    filename = vm.SaveAsFilename;
                    uriDesc.AccountId = vm.SelectedProject.AccountId;
                    uriDesc.ProjectId = vm.SelectedProject.Id;

                    // Only the first selected model is used as the overwrite target.
                    if (vm.SelectedModels != null && vm.SelectedModels.FirstOrDefault() != null)
                    {
                        // saving as / publishing overwriting an existing model version

                        ModelVM model = vm.SelectedModels.First();
                        uriDesc.ResourceId = model.Id;
                        uriDesc.VersionId = model.VersionId;
                        status = LcGrInterfaceNewFilenameStatus.NewFilenameUpdate;
                    }
                    else
                    {
                        // saving as / publishing as a new model

                        if (vm.SelectedFolder != null)
                        {
                            uriDesc.ParentId = vm.SelectedFolder.Id;
                        }
                        status = LcGrInterfaceNewFilenameStatus.NewFilenameNew;
                    }

                    break;
                case GluePluginMainWindowVM.ExitStatus.Cancel:
                    // Cancel
                    status = LcGrInterfaceNewFilenameStatus.NewFilenameCancel;
                    break;
                case GluePluginMainWindowVM.ExitStatus.LocalFileSave:
                    {
                        // instead of saving as or publishing using download / upload API, execute local file dialog
                        status = LcGrInterfaceNewFilenameStatus.NewFilenameLocal;
                        break;
                    }
            }

            //Dispose the ViewModel
            vm.Dispose();

            return status;
        }

        /// <summary>
        /// Without the interface it returns UnitedStates and shows nothing. Otherwise the dialog
        /// starts at the current region, which is stored back only on a true result. The returned
        /// value is always iface.ServerGeo, so a cancel returns the previous region.
        /// </summary>
        public LcGrInterfaceServerGeo UserServerRegionChoice()
        {
            GlueServerRegionDlgVM serverRegionDlgVM = new GlueServerRegionDlgVM();
            GlueServerRegionDlg regionDlg = new GlueServerRegionDlg();
            regionDlg.DataContext = serverRegionDlgVM;

            GlueRestImpl iface = GlueRestImpl.CSharpInstance;
            if (iface == null)
            {
                return LcGrInterfaceServerGeo.UnitedStates;
            }

            // set the known value before opening the dialog
            serverRegionDlgVM.ServerRegion = iface.ServerGeo;

            // set modeless parent window
            regionDlg.ShowInTaskbar = false;
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(regionDlg);
            helper.Owner = Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm.ApplicationMainWnd.Handle;
            var result = regionDlg.ShowDialog();

            if (result.HasValue && result.Value)
            {
                iface.ServerGeo = serverRegionDlgVM.ServerRegion;
            }

            serverRegionDlgVM.Dispose();

            return iface.ServerGeo;
        }

        #endregion

        #endregion

        #region Progress Control

        /// <summary>
        /// Create the status controls to be docked
        /// </summary>
        private Control MakeGlueStatusControls()
        {
            // Pairs the view with a fresh view model; the constructor docks the result in the main
            // window.
            GlueStatusControls glueStatusControls = new GlueStatusControls();
            GlueStatusControlsVM statusControlsVM = new GlueStatusControlsVM();
            glueStatusControls.DataContext = statusControlsVM;
            return glueStatusControls;
        }

        /// <summary>
        /// Each error becomes one line "Description:Details:ErrorState". Two errors give two lines,
        /// and zero errors give a fixed notice instead.
        /// </summary>
        private void ShowErrorDialog(GlueRestImpl iface)
        {
            string text;

            if (iface == null)
            {
                text = "iface is null";
            }
            else
            {
                using (DataLockHelper lock1 = new DataLockHelper(iface))
                {
                    int numErrors = iface.GetNumErrors(lock1.Lock);
                    if (numErrors == 0)
                    {
                        text = "no errors found";
                    }
                    else
                    {
                        text = "";
                        for (int i = 0; i < numErrors; ++i)
                        {
                            LcGrErrorDesc errorDesc = iface.GetError(i, lock1.Lock);
                            text = text + errorDesc.Description + ":" + errorDesc.Details + ":" + errorDesc.ErrorState.ToString() + "\n";
                        }
                    }
                }
            }

            Autodesk.Pelvotor.Gui.NWMessageBox.Show(text);
        }

        #endregion
        
        #region String utilites

        /// <summary>
        /// Falls back to a fixed marker when no plugin instance exists.
        /// </summary>
        internal static string GetLocalisedString(string resourceId)
        {
            if (s_plugin != null)
            {
                return s_plugin.GetStringSafe(resourceId);
            }

            // The code opting not to throw an exception if s_plugin is null

            return "UNLOCALISED STRING";
        }

        /// <summary>
        /// Returns null when no plugin instance exists, otherwise whatever TryGetString yields.
        /// </summary>
        internal static string GetLocalisedStringOrNull(string resourceId)
        {
            if (s_plugin != null)
            {
                return s_plugin.TryGetString(resourceId);
            }

            return null;
        }

        /// <summary>
        /// The default is returned both when no instance exists and when the lookup yields null or
        /// an empty string.
        /// </summary>
        internal static string GetLocalisedString(string resourceId, string defaultString)
        {
            if (s_plugin != null)
            {
                string ret = s_plugin.TryGetString(resourceId);
                if (String.IsNullOrEmpty(ret))
                {
                    return defaultString;
                }
                else
                {
                    return ret;
                }
            }

            return defaultString;
        }
        #endregion
    }
}
