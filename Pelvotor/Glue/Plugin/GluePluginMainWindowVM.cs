// The program's own missing class: GluePluginMainWindowVM, the view model of the Glue open / append /
// save / publish window (GluePluginMainWindow and its panes), written from its callers. It reads the
// accounts, projects, folders and models that VMFactory keeps in step with GlueRestImpl, and holds
// the choices the panes make (project, folder, models, file name) and how the window was left.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Pelvotor.Gui.Common.VM;
using Pelvotor.Glue.Rest;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;

    /// <summary>
    /// The constructor starts VMFactory's change watching and subscribes to TaskComplete, and
    /// DisposeManaged undoes both, so each instance must be disposed. Folder, model and project
    /// lists are read live from VMFactory.DataContext, while the pane choices (project, three
    /// folders, file name, tab) live in fields here.
    /// </summary>
    public class GluePluginMainWindowVM : BaseVM
    {
        public enum DisplayMode
        {
            Open,
            AppendOrMerge,
            SaveAs,
            Publish,
        }

        public enum ExitStatus
        {
            Cancel,
            OK,
            LocalFileNew,
            LocalFileOpen,
            LocalFileAppend,
            LocalFileSave,
            LocalFilePublish,
        }

        private ProjectVM m_selected_project;
        private FolderVM m_current_models_folder;
        private FolderVM m_current_merged_models_folder;
        private FolderVM m_current_save_folder;
        /// <summary>
        /// Starts empty, and the setter turns null into "", so SaveAsFilename is never null.
        /// </summary>
        private string m_save_as_filename = "";
        private bool m_merged_models_tab_active;
        /// <summary>
        /// Only ever goes from false to true, inside SetInitialized.
        /// </summary>
        private bool m_initialized;

        public GluePluginMainWindowVM(DisplayMode mode)
            : base("GluePluginMainWindowVM")
        {
            WindowMode = mode;
            // Closing the window without choosing anything therefore reports Cancel.
            Result = ExitStatus.Cancel;
            VMFactory.StartWatchingChanges();
            // Subscribing before RequestAccountsAndProjectsRefresh below means a refresh that
            // completes quickly still reaches SetInitialized.
            VMFactory.TaskComplete += VMFactory_TaskComplete;
            // Projects already known: the window can show them now; otherwise it waits for the
            // accounts and projects to arrive.
            if (Factory.Projects != null && Factory.Projects.Count > 0)
            {
                SetInitialized();
            }
            else
            {
                // Any later TaskComplete, not only this refresh's, calls SetInitialized.
                RequestAccountsAndProjectsRefresh();
            }
        }

        /// <summary>
        /// Read from VMFactory on every access rather than cached, so each property below sees the
        /// factory's current data.
        /// </summary>
        private VMFactoryImpl Factory { get { return VMFactory.DataContext; } }

        public DisplayMode WindowMode { get; private set; }

        public ExitStatus Result { get; set; }

        /// <summary>True once the accounts and projects have been retrieved.</summary>
        public bool Initialized { get { return m_initialized; } }

        public event EventHandler InitializedChanged;

        /// <summary>
        /// May be null before the first refresh, which is why ActiveProject reads it with ?.
        /// </summary>
        public ObservableCollection<ProjectVM> Projects { get { return Factory.Projects; } }

        /// <summary>The project of the loaded models, if any.</summary>
        public ProjectVM ActiveProject { get { return Projects?.FirstOrDefault(x => x.IsActive); } }

        public ProjectVM SelectedProject
        {
            get { return m_selected_project; }
            set
            {
                // Notifies only on a real change, unlike the folder setters below, which notify on
                // every set.
                if (m_selected_project != value)
                {
                    m_selected_project = value;
                    OnPropertyChanged(() => SelectedProject);
                }
            }
        }

        /// <summary>
        /// Null when no model is active; ActiveMergedModel works the same way on the merged list.
        /// </summary>
        public ModelVM ActiveModel { get { return Factory.AllModels.FirstOrDefault(x => x.IsActive); } }

        public MergedModelVM ActiveMergedModel { get { return Factory.AllMergedModels.FirstOrDefault(x => x.IsActive); } }

        public bool HasLoadedModels
        {
            get { return Factory.AllModels.Any(x => x.IsLoaded) || Factory.AllMergedModels.Any(x => x.IsLoaded); }
        }

        /// <summary>The models checked in the list of the tab on show (models or merged models).</summary>
        public IEnumerable<ModelVM> SelectedModels
        {
            get
            {
                IEnumerable<ModelVM> models = MergedModelsTabActive ? Factory.AllMergedModels.Cast<ModelVM>() : Factory.AllModels;
                // ToList takes a snapshot of the current IsSelected flags, so each read rebuilds
                // the list and HasSelectedModels repeats that work.
                return models.Where(x => x.IsSelected).ToList();
            }
        }

        public bool HasSelectedModels { get { return SelectedModels.Any(); } }

        /// <summary>
        /// Both properties are computed with no backing field, so whoever changes IsSelected must
        /// call this for bindings to refresh.
        /// </summary>
        public void SelectedModelsChanged()
        {
            OnPropertyChanged(() => SelectedModels);
            OnPropertyChanged(() => HasSelectedModels);
        }

        public bool MergedModelsTabActive
        {
            get { return m_merged_models_tab_active; }
            set
            {
                if (m_merged_models_tab_active != value)
                {
                    m_merged_models_tab_active = value;
                    OnPropertyChanged(() => MergedModelsTabActive);
                    // Switching tabs changes which list SelectedModels reads, so its notifications
                    // are raised too.
                    SelectedModelsChanged();
                }
            }
        }

        public bool ShowModelFolders { get { return Factory.AllModelFolders.Any(); } }

        public bool ShowMergedModelFolders { get { return Factory.AllMergedModelFolders.Any(); } }

        public FolderVM CurrentModelsFolder
        {
            get { return m_current_models_folder; }
            set { m_current_models_folder = value; OnPropertyChanged(() => CurrentModelsFolder); }
        }

        public FolderVM CurrentMergedModelsFolder
        {
            get { return m_current_merged_models_folder; }
            set { m_current_merged_models_folder = value; OnPropertyChanged(() => CurrentMergedModelsFolder); }
        }

        public FolderVM CurrentSaveFolder
        {
            get { return m_current_save_folder; }
            set { m_current_save_folder = value; OnPropertyChanged(() => CurrentSaveFolder); }
        }

        /// <summary>The folder a save goes into.</summary>
        public FolderVM SelectedFolder { get { return CurrentSaveFolder; } }

        public string SaveAsFilename
        {
            get { return m_save_as_filename; }
            set { m_save_as_filename = value ?? ""; OnPropertyChanged(() => SaveAsFilename); }
        }

        public int SaveAsFilenameLimit { get { return 255; } }

        /// <summary>The merged model of that name in the save folder, if one stands there.</summary>
        public FileSystemItemVM FindExistingFile(string filename)
        {
            // Matches merged models whose ParentFolder equals CurrentSaveFolder and whose name
            // equals filename ignoring case, so "Site.nwd" finds "SITE.NWD"; null when none does.
            return Factory.AllMergedModels.FirstOrDefault(x => x.ParentFolder == CurrentSaveFolder && string.Equals(x.Name, filename, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The folder of that name in the save folder, if one stands there.</summary>
        public FolderVM FindExistingFolder(string filename)
        {
            // Same test as FindExistingFile, but over the merged-model folders.
            return Factory.AllMergedModelFolders.FirstOrDefault(x => x.ParentFolder == CurrentSaveFolder && string.Equals(x.Name, filename, StringComparison.OrdinalIgnoreCase));
        }

        public void RequestAccountsAndProjectsRefresh()
        {
            // Guid.Empty and null mean the refresh is tied to no project or account.
            VMFactory.RequestRefresh(VMFactory.RefreshType.AccountsAndProjects, Guid.Empty, null);
        }

        public void RequestProjectContentsRefresh()
        {
            // Does nothing while no project is selected.
            if (SelectedProject != null)
            {
                VMFactory.RequestRefresh(VMFactory.RefreshType.ProjectContents, SelectedProject.Id, SelectedProject.AccountId);
            }
        }

        /// <summary>The selected project becomes the one whose folders and models the panes show.</summary>
        public void UpdateWorkingProject()
        {
            // No selection clears the working project by passing Guid.Empty.
            Factory.SetWorkingProjectId(SelectedProject == null ? Guid.Empty : SelectedProject.Id);
        }

        public void ProjectSelectionChanged()
        {
            // The three folders belong to the previous project, so they are cleared before the
            // panes show the new one.
            CurrentModelsFolder = null;
            CurrentMergedModelsFolder = null;
            CurrentSaveFolder = null;
            // The model lists now come from another project, so selection notifications are
            // raised.
            SelectedModelsChanged();
        }

        public void LaunchAdmin()
        {
            if (SelectedProject == null)
            {
                return;
            }
            // The lock from DataLockHelper is passed to FindProject and held until
            // LaunchAdminForProject returns, then released by the using block.
            using (DataLockHelper dl = new DataLockHelper(GlueRestImpl.CSharpInstance))
            {
                GlueCommandHandlerPlugin.LaunchAdminForProject(GlueRestImpl.CSharpInstance.FindProject(SelectedProject.Id, dl.Lock));
            }
        }

        private void SetInitialized()
        {
            // Every TaskComplete calls here, so this guard makes InitializedChanged fire once per
            // instance.
            if (!m_initialized)
            {
                m_initialized = true;
                // A project chosen earlier is kept. Otherwise the active project wins, then the
                // first one: for projects A (inactive) and B (active), B is chosen; with none
                // active, A is chosen.
                if (SelectedProject == null)
                {
                    SelectedProject = ActiveProject ?? Projects.FirstOrDefault();
                }
                // Raised after the selection is set, so handlers already see SelectedProject.
                InitializedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void VMFactory_TaskComplete(object sender, EventArgs e)
        {
            SetInitialized();
        }

        protected override void DisposeManaged()
        {
            // Reverses the constructor's subscription and watching before the base clean-up runs.
            VMFactory.TaskComplete -= VMFactory_TaskComplete;
            VMFactory.StopWatchingChanges();
            base.DisposeManaged();
        }
    }
}
