using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.ApplicationParts;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.OdViewDll;

using AccountInfo = Autodesk.Pelvotor.Api.Bim360.AccountInfo;
using Autodesk.Glue;
using Autodesk.Bim360.Entities.Glue.V1;

using GlueEnvironment = Autodesk.Glue.GlueEnvironment;
using GlueClientType = Autodesk.Glue.GlueClientType;
using MergedModelInfo_v3 = Autodesk.Bim360.Glue.Entities.V3.merged_model_info_detailed;
using Autodesk.Bim360.Entities.Glue.Internals;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Internals;
using Autodesk.Bim360.Entities.Viewer.V1;
using Autodesk.Bim360.Glue.Entities.V3;


namespace Pelvotor.Glue.Rest
{
    using LcUSession = PelvoTor.clr.LcUSession;
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcUError = PelvoTor.clr.LcUError;
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Implementation of main methods for interfacing with RESTful Glue Services.
    /// </summary>
    public partial class GlueRestImpl: LcGrInterface, IApplicationBim360
    {
        #region Event Definition

        /// <summary>
        /// Callback for change events, e.g. when users have changed.
        /// </summary>
        /// <param name="desc">description of that which changed</param>
        public delegate void ChangeEventHandler(LcGrChangeDesc desc);
        /// <summary>
        /// Callback when the status has changed in some important way.
        /// </summary>
        public delegate void GlueStatusEventHandler();
        /// <summary>
        /// Callback whenever GlueRestAPI.LoadedItems indicates a change to loaded items.
        /// </summary>
        public delegate void GlueLoadedItemsEventHandler();

        /// <summary>
        /// Occurs when accounts change.  The handler can retrieve the current accounts via
        /// GlueRestAPI.GetAccount().
        /// </summary>
        public event ChangeEventHandler AccountsChanged;
        /// <summary>
        /// Occurs when projects change.  The handler can retrieve the current projects via
        /// GlueRestAPI.GetProject().
        /// </summary>
        public event ChangeEventHandler ProjectsChanged;

		/// <summary>
		/// Occurs when models change.  The handler can retrieve the current models via GlueRestAPI.GetModel()
		/// </summary>
		public event ChangeEventHandler ModelsChanged;

		/// <summary>
		/// Occurs when merged models change.  The handler can retrieve the current merged models via GlueRestAPI.GetMergedModel()
		/// </summary>
		public event ChangeEventHandler MergedModelsChanged;

        /// <summary>
        /// Occurs when thumbnails change.  The handler can retrieve the current thumbnails via GlueRestAPI.GetThumbnail()
        /// </summary>
        public event ChangeEventHandler ThumbnailsChanged;

		/// <summary>
        /// Occurs when an event occurs that might change the UI in the way that it behaves, but
        /// does not actual change the accounts, projects, models or merged model, e.g. the user chooses a different
        /// server region, or an error is reported. 
        /// The handler rebuilds any UI that depends on server region, status or error messages.
        /// </summary>
        public event GlueStatusEventHandler GlueStatusChanged;

        /// <summary>
        /// Occurs whenever the account ID of the loaded item changes.
        /// </summary>
        public event GlueLoadedItemsEventHandler LoadedAccountChanged;

        /// <summary>
        /// Occurs whenever GlueRestAPI.LoadedProject changes.
        /// </summary>
        public event GlueLoadedItemsEventHandler LoadedProjectChanged;

        /// <summary>
        /// Occurs whenever GlueRestAPI.LoadedModel changes.
        /// </summary>
        public event GlueLoadedItemsEventHandler LoadedModelsChanged;

        /// <summary>
        /// Occurs whenever GlueRestAPI.LoadedFile changes.
        /// </summary>
        public event GlueLoadedItemsEventHandler LoadedFileChanged;

        #endregion



        #region Constructors etc.

        /// <summary>
        /// How the singleton is initialised.
        /// </summary>
        public enum InitMode
        {
            Normal = 0,
            NoTaskManager = 1,
            NoInstance = 2,
        }

        /// <summary>
        /// Result of reconciling the accounts returned by the server.
        /// </summary>
        protected internal enum ReconcileAccountsResult
        {
            OK = 0,
            NoAcounts = 1,
            OnlyReviewerAccounts = 2,
        }

        /// <summary>
        /// Singleton initialisation - should be called once when the plugin is loaded
        /// </summary>
        public static void Init(InitMode mode = InitMode.Normal, GlueRestImpl unit_test_override = null)
        {
            // Web service options and the base interface are set up even in NoInstance mode; only
            // instance creation and the task machinery are skipped in that mode.
            AppFrameBridge.InitWebServicesOptions();
			LcGrInterface.Initialise();
			if (mode != InitMode.NoInstance)
			{
                // A test can inject its own subclass here; it becomes both m_instance and the
                // LcGrInterface singleton.
                if (unit_test_override != null)
                {
                    m_instance = unit_test_override;
                }
                else {
                    m_instance = new GlueRestImpl();
                }
                LcGrInterface.Instance = m_instance;

                // The thumbnail manager is created before CreateTasks because CreateTasks reads
                // its folder and extension for the cached-thumbnail task.
                if (mode != InitMode.NoTaskManager)
				{
                    TaskManager.Init();
                    // Thumbnails are cached under the local application data folder, in a company
                    // and product-line subfolder; 1000 is passed to ThumbnailManager as its size
                    // setting.
                    CSharpInstance.m_thumbnail_manager = new ThumbnailManager(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LcUSession.RegistryCompanyW(), LcUSession.ProductLineW(), "Thumbnails"), 1000);
                    CSharpInstance.CreateTasks();
                    // The dispatcher is started only after all tasks are registered, so no task
                    // runs against a half-built task list.
                    TaskManager.Instance.StartDispatcher();
                }
			}

			// The BIM360 application hook and GUI events are wired even in NoInstance mode, in
			// which case m_instance may still be null.
			ApplicationImpl.SetBIM360(m_instance);
			Autodesk.Pelvotor.Api.Application.GuiCreated += Application_GuiCreated;
			Autodesk.Pelvotor.Api.Application.GuiDestroying += Application_GuiDestroying;
		}

		/// <summary>
		/// Singleton termination - should be called once when the plugin is unloaded
		/// </summary>
        public static void Term()
        {
			// Term undoes Init in reverse order: events first, then the BIM360 hook, then tasks,
			// then the singleton.
			Autodesk.Pelvotor.Api.Application.GuiDestroying -= Application_GuiDestroying;
			Autodesk.Pelvotor.Api.Application.GuiCreated -= Application_GuiCreated;
            ApplicationImpl.SetBIM360(null);
            if (TaskManager.Instance != null)
			{
				// Term blocks until the task manager has stopped, so no task can touch the
				// singleton after Instance is cleared below.
				TaskManager.Term().Wait();
			}
			LcGrInterface.Instance = null;
			LcGrInterface.Terminate();
            AppFrameBridge.TermWebServicesOptions();
        }

        /// <summary>
        /// Singleton internal implementation access
        /// </summary>
        public static GlueRestImpl CSharpInstance { get { return m_instance; } }

        /// <summary>
        /// SignedOut is only reachable once the GUI exists, so the handler is hooked on GuiCreated
        /// and unhooked on GuiDestroying.
        /// </summary>
        private static void Application_GuiCreated(object sender, EventArgs e)
		{
			Autodesk.Pelvotor.Api.Application.Gui.SignedOut += SSO_SignedOut;
		}

		private static void Application_GuiDestroying(object sender, EventArgs e)
		{
			Autodesk.Pelvotor.Api.Application.Gui.SignedOut -= SSO_SignedOut;
		}

		private static void SSO_SignedOut(object sender, EventArgs e)
		{
			// Sign-out may fire when Init ran with NoInstance, in which case there is nothing to
			// log out.
			if (null != m_instance)
			{
                // Sign-out can arrive from the GUI at any time, so the full data lock is taken
                // before clearing tokens and cached data.
                using (DataLockHelper dl = new DataLockHelper(m_instance))
                {
                    m_instance.LogOut(dl.Lock);
                }
            }
		}

		#endregion

		#region Tasks

		/// <summary>
		/// Tasks registered on demand run only when requested; the cached-thumbnail load runs once
		/// at start-up, and the thumbnail and update-check tasks run periodically.
		/// </summary>
		private void CreateTasks()
        {
            m_retrieve_accounts = new TaskRetrieveAccounts();
            TaskManager.Instance.AddOnDemandTask(m_retrieve_accounts);
            m_login_task = new TaskLogin();
            TaskManager.Instance.AddOnDemandTask(m_login_task);
            m_retrieve_projects = new TaskRetrieveProjects();
            TaskManager.Instance.AddOnDemandTask(m_retrieve_projects);
            m_load_cached_thumbnails = new TaskLoadCachedThumbnails(m_thumbnail_manager.ThumbnailFolder, m_thumbnail_manager.ThumbnailExtension);
            // Loading cached thumbnails is started immediately as a one-shot; thumbnail path
            // lookups wait on it through LoadCachedThumbnailsWait.
            TaskManager.Instance.RunOneShotTask(m_load_cached_thumbnails);
            m_retrieve_thumbnails = new TaskRetrieveThumbnails();
            TaskManager.Instance.AddPeriodicTask(m_retrieve_thumbnails);
            m_check_for_updated_models = new TaskCheckForUpdatedModels();
            // The periodic check for updated models runs every 300000 ms, i.e. 5 minutes (5 × 60 ×
            // 1000).
            m_check_for_updated_models.DesiredPeriodicity = 5 * 60 * 1000;
            TaskManager.Instance.AddPeriodicTask(m_check_for_updated_models);
        }
        internal TaskRetrieveAccounts RetrieveAccounts { get { return m_retrieve_accounts; } }

        /// <summary>
        /// Get the task to log in.
        /// </summary>
        public GlueRestOnDemandTask LogInTask { get { return m_login_task; } }

        /// <summary>
        /// Get the task to retrieve projects.  This will also update accounts.
        /// </summary>
        public virtual GlueRestOnDemandTask RetrieveProjects { get { return m_retrieve_projects; } }

        /// <summary>
        /// Get the task to retrieve project details.  This can trigger updates in models, merged models and thumbnails.
        /// </summary>
        /// <param name="account_id">the account</param>
        /// <param name="project_id">the project</param>
        /// <returns>the retrieval task</returns>
        public virtual GlueRestOnDemandTask RetrieveProjectDetails(string account_id, Guid project_id) 
        {
            // One task object is kept per project and reused, so repeated requests for the same
            // project go to the same on-demand task. The account_id of a later call is ignored
            // once a task exists for that project.
            if (!m_project_detail_tasks.ContainsKey(project_id))
            {
                m_project_detail_tasks[project_id] = new TaskRetrieveProjectDetails(account_id, project_id);
            }
            return m_project_detail_tasks[project_id];
        }

        #endregion

        #region Thread Synchronisation Utilities

        /// <summary>
        /// Get the account being used with Glue right now.  This corresponds to the AccountId member in RestAPI.
        /// Note: originally accounts were known by ID. A recent change to V1 of the Glue REST API now also gives us the GUID. It is
        /// so far unclear whether any REST call needs an account ID (other than for legacy BIM 360 mode), so we will not change over to
        /// using account GUIDs without a good reason.
        /// </summary>
        /// <param name="account_id">set to the current account_id or null</param>
        /// <param name="data_lock">data lock object</param>
        public override void GetLoadedAccount(out string account_id, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            account_id = m_loaded_account;
        }
        /// <summary>
        /// Set the account being used with Glue right now.  This corresponds to the AccountId member in RestAPI.
        /// Note: originally accounts were known by ID. A recent change to V1 of the Glue REST API now also gives us the GUID. It is
        /// so far unclear whether any REST call needs an account ID (other than for legacy BIM 360 mode), so we will not change over to
        /// using account GUIDs without a good reason.
        /// </summary>
        /// <param name="account_id">the account id or null to not have a loaded account</param>
        /// <param name="data_lock">data lock object</param>
        protected void SetLoadedAccount(string account_id, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // The event fires only on a real change, so setting the same account twice does not
            // notify listeners.
            if (account_id != m_loaded_account)
			{
				m_loaded_account = account_id;
				if (LoadedAccountChanged != null)
				{
					LoadedAccountChanged();
				}
			}
		}

        /// <summary>
        /// Get the list of loaded account IDs.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        /// <returns>the list of loaded account IDs</returns>
        public List<string> GetLoadedAccounts(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_loaded_account_list;
        }

        /// <summary>
        /// Set the list of loaded account IDs.  This sets the single account id to be the only account id in the list,
        /// or to null if there are multiple account IDs in the list.
        /// </summary>
        /// <param name="account_ids">the loaded account ids or null if none</param>
        /// <param name="data_lock">data lock object</param>
        protected void SetLoadedAccounts(List<string> account_ids, LcGrDataLock data_lock)
        {
            // Null and empty lists both clear the loaded account and store null, so callers of
            // GetLoadedAccounts must handle null.
            if (account_ids == null || account_ids.Count == 0)
            {
                m_loaded_account_list = null;
                SetLoadedAccount(null, data_lock);
                return;
            }

            m_loaded_account_list = account_ids;
            // A single account is promoted to the loaded account; with several accounts there is
            // no single loaded one and it becomes null.
            if (account_ids.Count == 1)
            {
                SetLoadedAccount(account_ids[0], data_lock);
            }
            else {
                SetLoadedAccount(null, data_lock);
            }
        }

        /// <summary>
        /// Get the project ID that Glue is currently using.  This is the projedct that is currently loaded.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        /// <returns>the current project ID</returns>
        public override Guid GetLoadedProject(LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            return m_loaded_project;
		}

        /// <summary>
        /// Set the project ID that Glue is currently using.  This is the project that is currently loaded.
        /// </summary>
        /// <param name="project_id">the new project ID</param>
        /// <param name="data_lock">data lock object</param>
        /// 
        protected void SetLoadedProject(Guid project_id, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // All the persistence and event work below is skipped when the project is unchanged.
            if (project_id != m_loaded_project)
			{
				m_loaded_project = project_id;

				// Guid.Empty means no project; the persisted registry values are left as they
				// were, so the last real project is still remembered.
				if (project_id != Guid.Empty)
				{
					// Remember this project for next time
					SetPersistedProjectId(data_lock, project_id);
					// The project list may not have arrived yet; in that case the name and account
					// are filled in later from the ProjectsChanged handler.
					LcGrProjectDesc project = FindProject(project_id, data_lock);
					if (project != null)
					{
						SetPersistedProjectName(data_lock, project.Name);
						SetPersistedProjectAccount(data_lock, project.AccountId);
					}
					else
					{
						// put a watch on ProjectsChanged so that when we are reconciling new project data we fix up these registry keys when they are received
						ProjectsChanged += UpdatePersistedProjectDetails;
					}

					// set the thumbnails project to the same as the current project
					SetThumbnailsProject(data_lock, project_id);
				}


				if (LoadedProjectChanged != null)
				{
					LoadedProjectChanged();
				}
			}
		}

		/// <summary>
		/// Runs on every ProjectsChanged event until the persisted project appears in the project
		/// list.
		/// </summary>
		private void UpdatePersistedProjectDetails(LcGrChangeDesc desc)
		{
			// This handler takes the lock itself; it is called from ProcessProjectChanges, where
			// the caller already holds the lock on the same thread, and the monitor is re-entrant.
			using (DataLockHelper dl = new DataLockHelper(this))
			{
				Guid project_id = GetPersistedProjectId(dl.Lock);
				if (project_id != Guid.Empty)
				{
					LcGrProjectDesc project = FindProject(project_id, dl.Lock);
					if (project != null)
					{
						SetPersistedProjectName(dl.Lock, project.Name);
						SetPersistedProjectAccount(dl.Lock, project.AccountId);
						// Unsubscribing only after success means the handler keeps listening
						// across several project refreshes until the project is found.
						ProjectsChanged -= UpdatePersistedProjectDetails;
					}
				}
			}
		}
		/// <summary>
		/// Get the list of loaded project IDs.
		/// </summary>
		/// <param name="data_lock">data lock object</param>
		/// <returns>the list of loaded project IDs</returns>
		public List<Guid> GetLoadedProjects(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_loaded_project_list;
        }

        /// <summary>
        /// Set the list of loaded project IDs.  This sets the single project id to be the only project id in the list,
        /// or to null if there are multiple project IDs in the list.
        /// </summary>
        /// <param name="project_ids">the loaded project ids or null if none</param>
        /// <param name="data_lock">data lock object</param>
        protected void SetLoadedProjects(List<Guid> project_ids, LcGrDataLock data_lock)
        {
            // Null and empty lists both clear the loaded project to Guid.Empty and store null.
            if (project_ids == null || project_ids.Count == 0)
            {
                m_loaded_project_list = null;
                SetLoadedProject(Guid.Empty, data_lock);
                return;
            }

            m_loaded_project_list = project_ids;
            // Only a single distinct project becomes the loaded project; a scene that mixes
            // several projects has none.
            if (project_ids.Count == 1)
            {
                SetLoadedProject(project_ids[0], data_lock);
            }
            else {
                SetLoadedProject(Guid.Empty, data_lock);
            }
        }

        /// <summary>
        /// Get the resource ID of the file that is currently loaded.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        /// <returns>the resource ID</returns>
        public override Guid GetLoadedFile(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_loaded_file_ids.ResourceId;
        }

        /// <summary>
        /// Get the loaded file IDs.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        /// <returns>the IDs for the loaded file</returns>
        public override LcGrUriDesc GetLoadedFileIds(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_loaded_file_ids;
        }
        /// <summary>
        /// Set the ID of the file that is currently loaded.
        /// </summary>
        /// <param name="ids">the loaded file IDs</param>
        /// <param name="data_lock">data lock object</param>
        protected void SetLoadedFileIds(LcGrUriDesc ids, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // The event fires on every call, even if the IDs did not change.
            m_loaded_file_ids = ids;

            if (LoadedFileChanged != null)
            {
                LoadedFileChanged();
            }
        }

        /// <summary>
        /// Get the list of loaded model Ids.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        /// <returns>the list of loaded model Ids</returns>
        public List<Guid> GetLoadedModels(LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // Only plain model entries are returned, reduced to their resource IDs with duplicates
            // removed; two versions of one model give one ID.
            return m_loaded_model_ids_list.Where((x) => x.UriType == LcGrUriDescUriType.Model).Select((x) => x.ResourceId).Distinct().ToList();
		}

		/// <summary>
		/// Get the list of loaded model ids i.e. resource id and version ids.
		/// </summary>
		/// <param name="data_lock">data lock object</param>
		/// <returns>the list of loaded ids</returns>
		public List<LcGrUriDesc> GetLoadedModelIds(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_loaded_model_ids_list;
        }

        /// <summary>
        /// Set the list of loaded model ids i.e. resource id and version ids. Can just be empty to tell the plugin to 
        /// not think it has any currently loaded model.
        /// </summary>
        /// <param name="ids">the list of loaded model ids, or empty list</param>
        /// <param name="data_lock">data lock object</param>
        protected void SetLoadedModelIds(List<LcGrUriDesc> ids, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // The list is stored by reference and the event fires on every call.
            m_loaded_model_ids_list = ids;
            if (LoadedModelsChanged != null)
            {
                LoadedModelsChanged();
            }
        }

		/// <summary>
		/// Set flag that indciates that the plugin should silently refresh the loaded account/project/model list as soon as possible
		/// </summary>
		/// <param name="data_lock">data lock object</param>
		public void SetRefreshRequired(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Also flags a status change so the next ProcessGlueStatusChangedManaged call notifies
            // the UI.
            m_loaded_model_needs_refreshing = true;
            m_glue_status_changed = true;
        }
        /// <summary>
        /// Get flag that indciates that the plugin should silently refresh the loaded account/project/model list as soon as possible
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        public bool GetRefreshRequired(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_loaded_model_needs_refreshing;
        }

        /// <summary>
        /// True if there are any models currently loaded, false otherwise.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
        public override bool HasAnyGlueModelOpen(LcGrDataLock data_lock)
        {
            // Throws rather than returning false if the list was set to null; SetLoadedModelIds is
            // only shown being given the list built from the aggregate.
            return GetLoadedModelIds(data_lock).Count > 0;
        }

        /// <summary>
        /// Get the paths to large and small icon (returned by reference to be filled in) for the given IDs.
        /// </summary>
        /// <param name="ids">resource ID and version ID</param>
        /// <param name="large_icon">set to the large icon path</param>
        /// <param name="small_icon">set to the small icon path</param>
        public override void GetIconPaths(LcGrUriDesc ids, out string large_icon, out string small_icon)
        {
            UICallbacks.GetIconPaths(ids, out large_icon, out small_icon);
        }

        #endregion

        #region Authentication

        /// <summary>
        /// Log in.
        /// </summary>
        /// <returns>log in result</returns>
        public override LcGrInterfaceLogInResult OnDemandLogIn()
        {
            // Failure reporting to the UI is routed through UICallbacks, which is called with
            // every result including success.
            LcGrInterfaceLogInResult login_result = LogInImpl();
            if (UICallbacks != null)
            {
                UICallbacks.ShowLogInFailure(login_result);
            }
            return login_result;
        }

        /// <summary>
        /// Log in implementation.
        /// </summary>
        /// <returns>log in result</returns>
        private LcGrInterfaceLogInResult LogInImpl()
        {
            {
                // A quick exit when already logged in; the lock is released before any UI or task
                // work starts.
                using (DataLockHelper dl = new DataLockHelper(this))
                {
                    if (GetLogInResult(dl.Lock) == LcGrInterfaceLogInResult.Success)
                    {
                        return LcGrInterfaceLogInResult.Success;
                    }
                }
            }

            // if logging into A360 instead...
            if (AppFrameBridge.Login() == false)
            {
                using (ProgressHelper on_demand_progress = new ProgressHelper(Autodesk.Pelvotor.Api.Application.MainDocument))
                {
                    Progress sub_task_progress = on_demand_progress.Progress;

                    LcGrInterfaceLogInResult result;
                    // TaskLogin.A360HealthCheck returning true maps to the A360HasError result
                    // here; false maps to a cancel.
                    if (TaskLogin.A360HealthCheck(GetOAuthServer()))
                    {
                        result = LcGrInterfaceLogInResult.A360Down;
                    }
                    else
                    {
                        result = LcGrInterfaceLogInResult.RetryLogIn;
                    }

                    // 100%
                    if (sub_task_progress != null) { sub_task_progress.Update(1.0); }

                    using (DataLockHelper dl = new DataLockHelper(this))
                    {
                        SetLogInResult(dl.Lock, result);
                        // The status event is raised while still under the lock, so listeners see
                        // the result that was just stored.
                        ProcessGlueStatusChangedManaged(dl.Lock);
                        return result;
                    }
                }
            }

            // We'll assume this is being called in response to a user accepting a fresh license agreement and having
            // requested a login.  In this case, the account is LEGACY by default.  The only thing the user is allowed
            // to do is to change the server region.  So we need to ask, now, what they would like.
            if (base.ServerType == LcGrInterfaceServerType.Production)
            {
                base.ServerGeo = UserServerRegionChoice();
            }

            using (ProgressHelper on_demand_progress = new ProgressHelper(Autodesk.Pelvotor.Api.Application.MainDocument))
            {
                Progress sub_task_progress = on_demand_progress.Progress;

                // now kick off a task to actually log in
                LogInTask.MaxFailures = 1;
                TaskManager.Instance.RunOnDemandTask(LogInTask);
                // This waits without holding the data lock, so the login task can take the lock
                // itself.
                LogInTask.Wait();
                LogInTask.MaxFailures = -1;

                // 60%
                if (sub_task_progress != null) { sub_task_progress.Update(0.6); }

                // On failure the login task is expected to have recorded the specific result,
                // which is passed through unchanged.
                if (!LogInTask.LastRunSuccessful)
                {
                    using (DataLockHelper dl = new DataLockHelper(this))
                    {
                        return GetLogInResult(dl.Lock);
                    }
                }

                using (DataLockHelper dl = new DataLockHelper(this))
                {
                    // if user has cancelled then force that to be reported
                    if (sub_task_progress != null && sub_task_progress.IsCanceled)
                    {
                        SetLogInResult(dl.Lock, LcGrInterfaceLogInResult.LoggedOut);
                    }

                    // now, if login succeeded, we should kick off an initial synch to make sure we can see at least one project
                    if (GetLogInResult(dl.Lock) == LcGrInterfaceLogInResult.Success)
                    {
                        // The initial sync is started as a one-shot and not waited on; the login
                        // result is returned while it is still running.
                        TaskInitialSynch task_initial_synch = new TaskInitialSynch();
                        TaskManager.Instance.RunOneShotTask(task_initial_synch);

                        // 100%
                        if (sub_task_progress != null) { sub_task_progress.Update(1.0); }
                        ProcessGlueStatusChangedManaged(dl.Lock);
                    }

                    // The returned value is read under the same lock as the cancel override above,
                    // so it reflects that override.
                    return GetLogInResult(dl.Lock);
                }
            }
        }

        /// <summary>
        /// Get the Glue Client Info blob URL for the specified server type.
        /// </summary>
        /// <returns>the client info blob URL</returns>
        public string GetClientInfoJsonUrl()
        {
            // A status server set in the registry (Bim360Glue, StatusServer) stands for the
            // service's own address.
            LcURegistry.GetString("Bim360Glue", "StatusServer", null, out string server);
            if (!string.IsNullOrEmpty(server))
            {
                return server + "/pelvotor/client_info.json";
            }
            // DEV and CUSTOMER_PREVIEW share one status endpoint; any other environment throws
            // rather than guessing.
            switch (GetGlueRestServerType())
            {
                case GlueEnvironment.DEV: 
                case GlueEnvironment.CUSTOMER_PREVIEW: return "http://glue-dev-status.autodesk.com/pelvotor/client_info.json";
                case GlueEnvironment.STAGING: return "http://glue-staging-status.autodesk.com/pelvotor/client_info.json";
                case GlueEnvironment.PRODUCTION: return "http://glue-status.autodesk.com/pelvotor/client_info.json";
                case GlueEnvironment.PRODUCTION_EMEA: return "http://glue-status.eu.autodesk.com/pelvotor/client_info.json";
                default: throw new System.InvalidOperationException("Unsupported server type");
            }
        }

        /// <summary>
        /// Are we logged in?
        /// </summary>
        /// <returns>true if we are logged in</returns>
        public bool IsLoggedIn(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // ValidateLock has already proved the caller holds the lock, so this nested acquire is
            // re-entrant and only raises the count.
            using (DataLockHelper dl = new DataLockHelper(this))
            {
                return GetLogInResult(dl.Lock) == LcGrInterfaceLogInResult.Success;
            }
        }

        /// <summary>
        /// Do we need to log in to A360?
        /// </summary>
        /// <returns>true if we need to log in to A360</returns>
        public override bool NeedA360LogIn(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Same nesting as IsLoggedIn: the caller's lock is re-entered, not waited for.
            using (DataLockHelper dl = new DataLockHelper(this))
            {
                return GetLogInResult(dl.Lock) == LcGrInterfaceLogInResult.NoA360Authorisation;
            }
        }

        /// <summary>
        /// Get the authorisation token for the supplied account or return null if we don't have one.
        /// </summary>
        /// <param name="account">the account in question</param>
        /// <returns>the authorisation token</returns>
        public Union2<string, Exception> GetAuthToken(string account, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // The empty account ID is the unauthenticated case and always yields an empty token,
            // never null.
            if (account == "")
            {
                return new Union2<string, Exception>("");
            }

            Union2<Tuple<string, Guid, string>, Exception> opt = null;
            // A stored exception means a token fetch failed for that account; it is returned as
            // the error branch rather than as a missing entry.
            if (m_auth_tokens.TryGetValue(account, out opt))
            {
                return opt.Match(
                    (t) => new Union2<string, Exception>(t.Item1),
                    (e) => new Union2<string, Exception>(e));
            }

            // Null means no token was ever stored for this account, which callers must tell apart
            // from a stored failure.
            return null;
        }

        /// <summary>
        /// Get the account GUID for the supplied account or empty GUID if we don't know it.
        /// </summary>
        /// <param name="account">the account in question</param>
        public Guid GetAccountGuid(string account, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            if (account == "")
            {
                return Guid.Empty;
            }
            Union2<Tuple<string, Guid, string>, Exception> opt = null;
            if (m_auth_tokens.TryGetValue(account, out opt))
            {
                // A stored failure gives Guid.Empty, the same as an unknown account.
                return opt.Match(
                            (t) => t.Item2,
                            (e) => Guid.Empty);
            }
            return Guid.Empty;
        }

        ///<summary>
        /// Get OAuth user id
        ///</summary>
        public string GetAuthUserId(string account, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            if (account == "")
            {
                return "";
            }
            Union2<Tuple<string, Guid, string>, Exception> opt = null;
            if (m_auth_tokens.TryGetValue(account, out opt))
            {
                // A stored failure gives null here, while an empty account ID gives an empty
                // string.
                return opt.Match(
                    (t) => t.Item3,
                    (e) => null);
            }
            return null;
        }

        /// <summary>
        /// Set the authorisation token for the supplied account.
        /// </summary>
        /// <param name="account">the account in question</param>
        /// <param name="token">the authorisation token</param>
        public void SetAuthToken(string account, Guid account_id, Union2<string, Exception> token, string user_id, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Each entry bundles the token, account GUID and user ID; a failed fetch stores only
            // the exception, dropping the GUID and user ID.
            m_auth_tokens[account] = token.Match((t) => new Union2<Tuple<string, Guid, string>, Exception>(new Tuple<string, Guid, string>(t, account_id, user_id)),
                ((e) => new Union2<Tuple<string, Guid, string>, Exception>(e)));
        }

        /// <summary>
        /// Invalidate all auth tokens.
        /// </summary>
        public override void ClearAuthTokens(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            m_auth_tokens.Clear();
        }

        /// <summary>
        /// Log out.  Discards auth codes and all account, project and model data,
        /// and marks log in as required.
        /// </summary>
        public void LogOut(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Tokens are cleared first, then per-project contents, projects and accounts, so every
            // cache is empty before login is marked as required.
            ClearAuthTokens(data_lock);
            ResetAllProjectContents(data_lock);
            ResetProjects(data_lock);
            ResetAccounts(data_lock);
            SetLogInResult(data_lock, LcGrInterfaceLogInResult.LoggedOut);
        }

		/// <summary>
		/// Get last log in result.
        /// </summary>
        /// <param name="data_lock">data lock object</param>
		/// <returns>last log in result</returns>
		public override LcGrInterfaceLogInResult GetLogInResult(LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            return m_login_result;
		}

		/// <summary>
		/// Set the last log in result.
		/// </summary>
		/// <param name="login_result">the log in result</param>
		/// <param name="data_lock">data lock object</param>
		public void SetLogInResult(LcGrDataLock data_lock, LcGrInterfaceLogInResult login_result)
		{
            ValidateLock(data_lock);
            // The status flag is raised only on a real change, so repeating the same result does
            // not notify the UI again.
            if (login_result != m_login_result)
			{
				m_login_result = login_result;
				m_glue_status_changed = true;
			}
		}

        /// <summary>
        /// A struct describing the structure of a json blob access 
        /// from http://glue-dev-status.autodesk.com/pelvotor/client_info.json
        /// 
        /// A Forbidden entry will have First and Last being Pelvotor versions as
        /// used by LcOptSecurity.GetInternalVersion.  Valid internal versions are
        /// always three sets of digits separated by exactly one period.
        /// </summary>
        private struct ClientInfo
        {
            /// <summary>
            /// Field names must match the JSON keys, since the struct is filled by JsonConvert.
            /// </summary>
            public string Type;
            public int Version;
            public VersionSpec[] Forbidden;
        }

        private struct VersionSpec
        {
            public string First;
            public string Last;
        }

        /// <summary>
        /// Both ends are inclusive: with first 1.2.3 and last 1.2.5, versions 1.2.3, 1.2.4 and
        /// 1.2.5 are all inside.
        /// </summary>
        public bool IsBetweenVersions(Version current, Version first, Version last)
        {
            return current.CompareTo(first) >= 0 && current.CompareTo(last) <= 0;
        }

        /// <summary>
        /// Given a blob in JSON format, return true if the version of Pelvotor that is 
        /// currently connected to is forbidden to log in from the current location.
        /// </summary>
        /// <param name="client_info_json_blob"></param>
        /// <returns>true if this client is forbidden to log in</returns>
        public bool IsLogInForbidden(string client_info_json_blob)
        {
            // Every unreadable or unexpected blob counts as forbidden, so login is blocked rather
            // than allowed on doubt.
            ClientInfo f;
            try
            {
                // A struct deserialises even from an empty JSON object, leaving Version 0, which
                // the next check rejects.
                f = JsonConvert.DeserializeObject<ClientInfo>(client_info_json_blob);
            }
            catch
            {
                // can't deserialise, assume the worst
                return true;
            }

            // Only format version 1 is understood; any other number, including a missing field
            // read as 0, blocks login.
            if (f.Version != 1)
            {
                // don't understand the version that was given to us
                return true;
            }

            // This assumes the internal version string parses as a Version; an exception here is
            // not caught inside this method.
            Version v = new Version(LcOpSecurity.GetInternalVersion());
            // A version-1 blob with no Forbidden array leaves the field null, and this loop then
            // throws rather than returning false.
            foreach (VersionSpec spec in f.Forbidden)
            {
                // One malformed range entry blocks login even if other entries are valid.
                if (!System.Version.TryParse(spec.First, out Version first))
                {
                    // can't interpret the version in the forbidden entry
                    return true;
                }
                if (!System.Version.TryParse(spec.Last, out Version last))
                {
                    // can't interpret the version in the forbidden entry
                    return true;
                }

                if (IsBetweenVersions(v, first, last))
                {
                    // we're in a forbidden range
                    return true;
                }
            }

            // no forbidden ranges - log-in is permitted
            return false;
        }

        #endregion

        #region Data Lock

        /// <summary>
        /// Acquire data lock only if no other thread has it.
        /// </summary>
        /// <returns>data lock object or null if have to wait</returns>
        public override LcGrDataLock TryAcquireLock()
        {
            // Reading TaskManager.Instance before taking the monitor keeps the same first step as
            // AcquireLock; the value itself is never used.
            TaskManager _unused = TaskManager.Instance;
            // Monitor.TryEnter is re-entrant, so a thread that already holds the lock succeeds
            // here and only bumps the count; a different thread gets null at once instead of
            // blocking.
            if (Monitor.TryEnter(m_data_lock) == true)
            {
                // Every successful enter must be matched by one ReleaseLock, because m_lock_count
                // and the monitor's own recursion count move together.
                ++m_lock_count;
                // One token object is shared by all nested acquisitions on the holding thread; it
                // is created only on the outermost acquire and dropped when the count returns to
                // zero.
                if (m_current_lock_token == null)
                {
                    m_current_lock_token = new LcGrDataLock();
                }
                return m_current_lock_token;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Acquire data lock, waiting for other threads as necessary.
        /// When called by client, pass null as argument.  When called
        /// by worker on existing lock token, pass the lock token passed
        /// to DoWork().
        /// </summary>
        /// <param name="existing_lock">lock if already acquired, or null</param>
        /// <returns>the acquired data lock</returns>
        public override LcGrDataLock AcquireLock(LcGrDataLock existing_lock)
        {
            // Reading TaskManager.Instance before locking mirrors TryAcquireLock; the value is
            // discarded.
            TaskManager _unused = TaskManager.Instance;
            // A non-null token means the caller already owns the lock (a worker re-entering from
            // DoWork), so it must be the current token and must be on the owning thread.
            if (existing_lock != null)
            {
                // A token left over from an earlier lock cycle is a different object from
                // m_current_lock_token and is refused here.
                if (!existing_lock.IsSameLock(m_current_lock_token))
                {
                    throw new System.InvalidOperationException("attempt to re-lock wrong lock");
                }
                // TryEnter only succeeds at once for the owning thread or when the lock is free; a
                // token carried to another thread while the owner still holds it fails here rather
                // than blocking.
                if (Monitor.TryEnter(m_data_lock) == false)
                {
                    throw new System.InvalidOperationException("attempt to use lock token on wrong thread");
                }
            }
            else
            {
                // must wait until no-one else has the lock
                Monitor.Enter(m_data_lock);
            }

            // The count is raised after the monitor is entered, so it only changes while this
            // thread owns the lock.
            ++m_lock_count;
            if (m_current_lock_token == null)
            {
                m_current_lock_token = new LcGrDataLock();
            }
            return m_current_lock_token;
        }

        /// <summary>
        /// Release the lock.  Must be held.  Lock is released when called
        /// exactly as many times as it was acquired.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        public override void ReleaseLock(LcGrDataLock data_lock)
        {
            // Validation also checks the thread, so a release from a thread that does not own the
            // lock throws before the count is touched.
            ValidateLock(data_lock);
            --m_lock_count;
            // Only the outermost release disposes the token, so any copy of it held by a caller
            // stops passing IsSameLock after this point.
            if (m_lock_count == 0)
            {
                m_current_lock_token.Dispose();
                m_current_lock_token = null; 
            }
            // Monitor.Exit runs on every release, matching the one Enter or TryEnter made by each
            // acquire.
            Monitor.Exit(m_data_lock);
        }

        /// <summary>
        /// Every DataLock method calls this first; it checks the token is the live one and that the
        /// calling thread owns the monitor.
        /// </summary>
        private void ValidateLock(LcGrDataLock data_lock)
        {
            if (data_lock == null)
            {
                throw new System.ArgumentNullException("data_lock");
            }
            // Tokens are compared by identity with the live token, so a token created elsewhere or
            // kept after the final release is rejected.
            if (data_lock.IsSameLock(m_current_lock_token) == false)
            {
                throw new System.InvalidOperationException("attempt to use counterfeit lock");
            }
            // TryEnter succeeds without waiting only if this thread already owns the monitor (or
            // nobody does); the matching Exit below undoes that extra enter, leaving the recursion
            // count as it was.
            if (Monitor.TryEnter(m_data_lock) == false)
            {
                throw new System.InvalidOperationException("attempt to use lock token on wrong thread");
            }
            Monitor.Exit(m_data_lock);
        }

		/// <summary>
		/// Check whether the current thread has the data lock right now.
		/// 
		/// NB This is not async safe (it tries to get the lock, which must be
		/// the kind of lock which can only be called once on the same thread),
		/// so this function should be used for coding debug only.
		/// </summary>
		/// <returns>true if the current thread has the data lock, false otherwise</returns>
		public bool IsLockedOnThisThread { get { return (Monitor.IsEntered(m_data_lock) ? true : false); } }

		/// <summary>
		/// Check whether any thread has the data lock.
		/// 
		/// NB If this returns true, then any thread could be modifying the content of the
		/// plugin. It's therefore not safe for the program to attempt any further action
		/// as long as this returns true, e.g. to call itself in a loop and wait for it
		/// to return false.  Attempting to wait for false will just cause the program to hang.
		/// </summary>
		/// <returns>true if the current thread has the data lock, false otherwise</returns>
		public bool IsLockedOnAnyThread { get {
				// IsEntered answers for this thread only; a TryEnter is needed to learn whether
				// another thread holds it.
				if (Monitor.IsEntered(m_data_lock) == true)
				{
					// this thread has the lock
					return true;
				}
				else
				{
					// this thread doesn't have the lock, but maybe there is another one
					if (Monitor.TryEnter(m_data_lock) == true)
					{
						// no-one has the lock, so release it again
						Monitor.Exit(m_data_lock);
						// The probe took the lock for an instant; it is released again before
						// reporting false, so the answer can already be stale when the caller
						// reads it.
						return false;
					}
					else
					{
						// someone has the lock
						return true;
					}
				}
		 } }

        #endregion

        #region Reconcilation with Glue data retrieved via BIM360 REST API

        /// <summary>
        /// Get the number of accounts that are available.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the number of accounts</returns>
        public override int GetNumAccounts(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_accounts.Count;
        }

        /// <summary>
        /// Get an account by index.
        /// </summary>
        /// <param name="idx">the account index</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>account description</returns>
        public override LcGrAccountDesc GetAccount(int idx, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // Each call returns a copy, so changes made by the caller do not reach the cached
            // list.
            return new LcGrAccountDesc(m_accounts[idx]);
		}

		/// <summary>
		/// Find an account by ID.
		/// </summary>
		/// <param name="id">ID of account</param>
		/// <param name="data_lock">the data lock</param>
		/// <returns>account description or null if account with that ID not found</returns>
		public override LcGrAccountDesc FindAccount(string id, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // Lookup is by exact string ID, first match wins.
            LcGrAccountDesc found = m_accounts.FirstOrDefault(x => x.Id == id);
            if (found == null)
            {
                return null;
            }
            return new LcGrAccountDesc(found);
		}

        /// <summary>
        /// Clear all accounts.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        public override void ResetAccounts(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            m_accounts.Clear();

			// A single reset change replaces per-account deletions, so listeners must rebuild from
			// scratch.
			AddChange(LcGrChangeDescDataType.Account, LcGrChangeDescChangeType.Reset, "", Guid.Empty, Guid.Empty, data_lock);
		}

        /// <summary>
        /// Get the number of projects that are available.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the number of projects</returns>
        public override int GetNumProjects(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_projects.Count;
        }

        /// <summary>
        /// Get a project by index.
        /// </summary>
        /// <param name="idx">the project index</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>project description</returns>
        public override LcGrProjectDesc GetProject(int idx, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // Returns a copy; the index must be below GetNumProjects or List throws.
            return new LcGrProjectDesc(m_projects[idx]);
		}

		/// <summary>
		/// Find a project by ID.
		/// </summary>
		/// <param name="id">ID of project</param>
		/// <param name="data_lock">the data lock</param>
		/// <returns>project description or null if project with that ID not found</returns>
		public override LcGrProjectDesc FindProject(Guid id, LcGrDataLock data_lock)
		{
            return FindProject(x => x.Id == id, data_lock);
		}

        /// <summary>
        /// Find a project by matching a test criterion.
        /// </summary>
        /// <param name="condition">the test condition</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>project description or null if project with that ID not found</returns>
        public LcGrProjectDesc FindProject(Func<LcGrProjectDesc, bool> condition, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // The condition runs against the live entries, so it must not change them; only the
            // result is copied.
            LcGrProjectDesc found = m_projects.FirstOrDefault(condition);
            if (found == null)
            {
                return null;
            }
            return new LcGrProjectDesc(found);
        }

        /// <summary>
        /// Clear all projects.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        public override void ResetProjects(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            m_projects.Clear();

			// A single reset change tells listeners to drop every project they hold.
			AddChange(LcGrChangeDescDataType.Project, LcGrChangeDescChangeType.Reset, Guid.Empty, Guid.Empty, Guid.Empty, data_lock);
		}

        /// <summary>
        /// Get the project contents for the specified project, creating a new one if one wasn't
        /// already there.
        /// </summary>
        /// <param name="project">the project ID</param>
        /// <returns>the project contents</returns>
        private ProjectContents GetProjectContents(Guid project)
        {
            // Any project ID, even one not in the project list, gets an empty contents record
            // here; lookups never fail for an unknown project.
            if (!m_project_models.ContainsKey(project))
            {
                m_project_models.Add(project, new ProjectContents());
            }
            return m_project_models[project];
        }

        /// <summary>
		/// Clear all model tree items.
		/// </summary>
		/// <param name="data_lock">the data lock</param>
		public override void ResetAllProjectContents(LcGrDataLock data_lock)
        {
            // remember list of project IDs before resetting
            List<Guid> project_ids = m_project_models.Keys.ToList<Guid>();

            // reset everything
            m_project_models = new Dictionary<Guid, ProjectContents>();

            // fire reset events to force cache flush
            foreach (Guid project in project_ids)
            {
                // Two resets per project, one for models and one for merged models, so each tree
                // view flushes its own cache.
                AddChange(LcGrChangeDescDataType.Model,
                                        LcGrChangeDescChangeType.Reset,
                                        Guid.Empty,
                                        project, Guid.Empty, data_lock);
                AddChange(LcGrChangeDescDataType.MergedModel,
                                        LcGrChangeDescChangeType.Reset,
                                        Guid.Empty,
                                        project, Guid.Empty, data_lock);
            }
        }

        #region Persistent User Data

        /// <summary>
        /// Persist a project ID for next time the user loads the plugin.
        /// </summary>
        /// <param name="data_lock">valid lock</param>
        /// <param name="project_id">valid project ID</param>
        public void SetPersistedProjectId(LcGrDataLock data_lock, Guid project_id)
		{
            ValidateLock(data_lock);
			// Stored under the Bim360Glue key in the product's registry area so the project
			// survives a restart.
			LcURegistry.SetString("Bim360Glue", "ProjectId", project_id.ToString());
		}
		/// <summary>
		/// Persist a project name for next time the user looks at recent projects.
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <param name="project_name">the project name</param>
		public void SetPersistedProjectName(LcGrDataLock data_lock, string project_name)
		{
			ValidateLock(data_lock);
			LcURegistry.SetString("Bim360Glue", "ProjectName", project_name);
		}
		/// <summary>
		/// Persist a account id for next time the user looks at recent projects.
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <param name="account_id">the account ID</param>
		public void SetPersistedProjectAccount(LcGrDataLock data_lock, string account_id)
		{
			ValidateLock(data_lock);
			LcURegistry.SetString("Bim360Glue", "AccountId", account_id);
		}
		/// <summary>
		/// Retrieve the persisted project ID if there is one, or return Guid.Empty.
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <returns>the project ID or Guid.Empty</returns>
		public Guid GetPersistedProjectId(LcGrDataLock data_lock)
		{
			ValidateLock(data_lock);
			try
			{
				string s;
				// With no stored value s is the null default; Guid.Parse then throws and the catch
				// returns Guid.Empty, as it also does for a malformed value.
				LcURegistry.GetString("Bim360Glue", "ProjectId", null, out s);
				return Guid.Parse(s);
			}
			catch
			{
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Retrieve the persisted project name if there is one, or return an empty string
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <returns>the project name or an empty string</returns>
		public string GetPersistedProjectName(LcGrDataLock data_lock)
		{
			ValidateLock(data_lock);
			try
			{
				string s;
				// An empty string is the default when no name has been stored.
				LcURegistry.GetString("Bim360Glue", "ProjectName", string.Empty , out s);
				return s;
			}
			catch
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Retrieve the persisted account id if there is one, or return an empty string
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <returns>the account id or an empty string</returns>
		public string GetPersistedProjectAccount(LcGrDataLock data_lock)
		{
			ValidateLock(data_lock);
			try
			{
				string s;
				LcURegistry.GetString("Bim360Glue", "AccountId", string.Empty, out s);
				return s;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Find the description of the persisted project, if it is known.
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <returns>the project description or null</returns>
		private LcGrProjectDesc GetPersistedProjectDesc(LcGrDataLock data_lock)
		{
			// Returns null both when nothing is persisted and when the persisted project is not in
			// the current list.
			return FindProject(GetPersistedProjectId(data_lock), data_lock);
		}

		#endregion

		#region  Thumbnails

		/// <summary>
		/// Set the persisted project for thumbnail retrieval.
		/// </summary>
		/// <param name="project_id">the ID of the persisted project for thumbnail retrieval</param>
		/// <param name="data_lock">valid lock</param>
		public void SetThumbnailsProject(LcGrDataLock data_lock, Guid project_id)
        {
            ValidateLock(data_lock);
            // Change compression in ProcessModelChanges and ProcessMergedModelChanges is keyed on
            // this project.
            m_thumbnails_project = project_id;
        }

		/// <summary>
		/// Get the persisted project for thumbnail retrieval.
		/// </summary>
		/// <param name="data_lock">valid lock</param>
		/// <returns>the ID of the persisted project for thumbnail retrieval</returns>
		public Guid GetThumbnailsProject(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_thumbnails_project;
        }
        #endregion

        #region Browsing: model tree

        /// <summary>
        /// Get the total number of model tree items within the given project.
        /// Model tree items are any combination of projects, folders, models and merged models.
        /// </summary>
        /// <param name="project">the project GUID</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the number of model and folders</returns>
        public override int GetNumModelTreeItems(Guid project, LcGrDataLock data_lock)
        {
            return GetNumModelTreeItems(project, data_lock, Guid.Empty);
        }

		/// <summary>
		/// Get the number of model tree items within the given project and the root folder in that project.
		/// Model tree items are any combination of projects, folders, models and merged models.
		/// </summary>        
		/// <param name="project">the project</param>
		/// <param name="data_lock">the data lock</param>
		/// <param name="folder">the folder to list</param>
		/// <returns>the number of model and folders</returns>
		public override int GetNumModelTreeItems(Guid project, LcGrDataLock data_lock, Guid folder)
        {
            ValidateLock(data_lock);
            // Guid.Empty is refused because GetProjectContents would otherwise create a contents
            // entry for it.
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            // This always returns an entry, creating an empty one for an unknown project, so the
            // count below is 0 rather than an error.
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            List<LcGrFileDesc> matching_folder = GetFolderListing(project_contents.m_models, project_contents.m_model_root_guid, folder, data_lock);
            // Null means the root folder GUID is not known yet or no folder has been reconciled,
            // i.e. the tree has not been retrieved.
            if (matching_folder == null)
            {
                // there are no models
                return 0;
            }

            // return all items in that folder
            return matching_folder.Count;
        }

        /// <summary>
        /// Get the total number of models including all the subfolders within the given project.
        /// Merged Models are not counted.
        /// </summary>
        /// <param name="project">the project</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the number of models</returns>
        public int GetNumModels(Guid project, LcGrDataLock data_lock)
        {
            return GetNumModels(project, data_lock, true, Guid.Empty);
        }

		/// <summary>
		/// Get the number of models in the given project and the given folder, recursing into sub folders
		/// if required.  Merged models are not counted.
		/// </summary>
		/// <param name="project">the project</param>
		/// <param name="recurse">true to also count descendant sub-folders, false just to count models in the immediate folder</param>
		/// <param name="data_lock">the data lock</param>
		/// <param name="folder">the folder ID</param>
		/// <returns>the number of models</returns>
		public override int GetNumModels(Guid project, LcGrDataLock data_lock, bool recurse, Guid folder)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            int count = 0;
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            List<LcGrFileDesc> matching_folder = GetFolderListing(project_contents.m_models, project_contents.m_model_root_guid, folder, data_lock);
            if (matching_folder == null)
            {
                // there are no models
                return 0;
            }


            // Only direct models count here; folders are counted only by recursing into them
            // below.
            count = matching_folder.FindAll(x => x.Type == LcGrFileDescFileType.Model).Count;
            if (recurse == false)
            {
                return count;
            }

            // recurse into sub folders
            foreach (LcGrFileDesc desc in matching_folder.FindAll(x => x.Type == LcGrFileDescFileType.Folder))
            {
                // The recursion follows the folder tree; a folder ID missing from the collection
                // makes GetFolderListing throw.
                count = count + GetNumModels(project, data_lock, recurse, desc.Id);
            }
            return count;
        }

        /// <summary>
        /// Get a model by index.  The index order matches the index order of
		/// GetNumModelTreeItems. Assumes the project is empty.
        /// </summary>
        /// <param name="idx">the model index</param>
        /// <param name="project">the project</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>model description</returns>
        public override LcGrFileDesc GetModel(int idx, Guid project, LcGrDataLock data_lock)
        {
            return GetModel(idx, project, data_lock, Guid.Empty);
        }

		/// <summary>
		/// Get a model by index.  The index order matches the index order of
		/// GetNumModelTreeItems.
		/// </summary>
		/// <param name="idx">the model index</param>
		/// <param name="project">the project</param>
		/// <param name="data_lock">the data lock</param>
		/// <param name="folder">the folder</param>
		/// <returns>model description</returns>
		public override LcGrFileDesc GetModel(int idx, Guid project, LcGrDataLock data_lock, Guid folder)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }

            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            List<LcGrFileDesc> matching_folder = GetFolderListing(project_contents.m_models, project_contents.m_model_root_guid, folder, data_lock);
            // The caller must have checked the count first; a missing listing or a bad index
            // throws here instead of returning null.
            return new LcGrFileDesc(matching_folder[idx]);
        }

		/// <summary>
		/// Find a model even if it is in a sub folder.
		/// This is preferable to calling twice as it avoids returning the same model twice (e.g. model uploaded twice
		/// with same name and folder will result in two separate Glue model IDs).
		/// Does not include merged models.
		/// </summary>
		/// <param name="id">the ID of the model of interest.</param>
		/// <param name="project">the project it is in</param>
		/// <param name="data_lock">the data lock</param>
		/// <returns>model description or null if model not found</returns>
		public override LcGrFileDesc FindModel(Guid id, Guid project, LcGrDataLock data_lock)
        {
            return FindModel(x => x.Id == id, project, data_lock);
        }

        /// <summary>
        /// Find a model using a criterion.
        /// </summary>
        /// <param name="condition">the criterion</param>
        /// <param name="project">the project it is in</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns></returns>
        public LcGrFileDesc FindModel(Func<LcGrFileDesc, bool> condition, Guid project, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            LcGrFileDesc found = project_contents.m_models.Values.SelectMany(x => x).FirstOrDefault(condition);
            if (found == null)
            {
                return null;
            }
            return new LcGrFileDesc(found);
        }

        /// <summary>
        /// Clear all models.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
		/// <param name="project">the project</param>
		public override void ResetModels(LcGrDataLock data_lock, Guid project)
		{
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }

            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            project_contents.m_models.Clear();
            project_contents.m_model_versions_store.Clear();

			AddChange(LcGrChangeDescDataType.Model, LcGrChangeDescChangeType.Reset, Guid.Empty, project, Guid.Empty, data_lock);
		}

		/// <summary>
		/// Get the detailed information for a model, versioning according to the supplied Ids.
		/// </summary>
		/// <param name="ids">resource id of interest and version (supply empty GUID for latest version)</param>
		/// <returns>the file description, or null if Ids don't refer to any model</returns>
		public override LcGrFileDesc GetModelVersion(LcGrUriDesc ids)
        {
			// The lock is not held across the retrieval below, so the state is checked, fetched
			// and checked again in three steps.
			bool missing;
            // A fresh lock is taken here, so this method must not be called by a thread that would
            // need to keep the lock across the wait.
            using (new DataLockHelper(this))
            {
                // ensure data is retrieved
                ProjectContents project_contents = GetProjectContents(ids.ProjectId);
				// The URI type picks which version store to consult; merged models and models are
				// kept apart.
				if (ids.UriType == LcGrUriDescUriType.MergedModel)
				{
					missing = !project_contents.m_merged_model_versions_store.ContainsKey(ids.VersionId);
				}
				else
				{
					missing = !project_contents.m_model_versions_store.ContainsKey(ids.VersionId);
                }
            }

            // outside the data lock so that we can kick off task without holding the data lock
            // also completely unnecessary if we already had the data
			if (missing)
			{
				// A missing version is fetched and waited for; the task fills the version store
				// itself, which is read again below.
				GlueRestOneShotTask task = new TaskRetrieveModelDescByVersion(ids);
				TaskManager.Instance.RunOneShotTask(task);
				task.Wait();
			}

			using (new DataLockHelper(this))
			{
				// The store is read again after the fetch; another thread may have changed it
				// while the lock was released.
				ProjectContents project_contents = GetProjectContents(ids.ProjectId);
				if (ids.UriType == LcGrUriDescUriType.MergedModel)
				{
					if (project_contents.m_merged_model_versions_store.ContainsKey(ids.VersionId))
					{
						return new LcGrFileDesc(project_contents.m_merged_model_versions_store[ids.VersionId]);
					}
				}
				else if (project_contents.m_model_versions_store.ContainsKey(ids.VersionId))
				{
					return new LcGrFileDesc(project_contents.m_model_versions_store[ids.VersionId]);
				}
			}
			// Null covers both a failed fetch and a version the server does not have.
			return null;
        }

		/// <summary>
		/// Get the number of merged model tree items within the given project and the project's root folder.
		/// </summary>
		/// <param name="project">the project</param>
		/// <param name="data_lock">the data lock</param>
		/// <returns>the number of merged model folders and models</returns>
		public override int GetNumMergedModelTreeItems(Guid project, LcGrDataLock data_lock)
        {
            return GetNumMergedModelTreeItems(project, data_lock, Guid.Empty);
        }

		/// <summary>
		/// Get the number of merged model tree items within the given project and folder path
		/// </summary>        
		/// <param name="project">the project</param>
		/// <param name="data_lock">the data lock</param>
		/// <param name="folder">the folder to list</param>
		/// <returns>the number of merged model folders and models</returns>
		public override int GetNumMergedModelTreeItems(Guid project, LcGrDataLock data_lock, Guid folder)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            List<LcGrFileDesc> matching_folder = GetFolderListing(project_contents.m_merged_models, project_contents.m_merged_model_root_guid, folder, data_lock);
            if (matching_folder == null)
            {
                // there are no models
                return 0;
            }

            // return all items in that folder
            return matching_folder.Count;
        }

        /// <summary>
        /// Get the number of models within the given project and its root folder.
        /// </summary>
        /// <param name="project">the project</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the number of models</returns>
        public int GetNumMergedModels(Guid project, LcGrDataLock data_lock)
        {
            return GetNumMergedModels(project, data_lock, true, Guid.Empty);
        }

		/// <summary>
		/// Get the number of merged models in the given project.
		/// </summary>
		/// <param name="project">the project</param>
		/// <param name="recurse">true to also count in descendant folders, false to only count immediate folder</param>
		/// <param name="data_lock">the data lock</param>
		/// <param name="folder">the folder ID</param>
		/// <returns>the number of merged models</returns>
		public override int GetNumMergedModels(Guid project, LcGrDataLock data_lock, bool recurse, Guid folder)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            int count = 0;
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            List<LcGrFileDesc> matching_folder = GetFolderListing(project_contents.m_merged_models, project_contents.m_merged_model_root_guid, folder, data_lock);
            if (matching_folder == null)
            {
                // there are no models
                return 0;
            }


            // Only merged-model entries count; plain models in the same tree are skipped.
            count = matching_folder.FindAll(x => x.Type == LcGrFileDescFileType.MergedModel).Count;
            if (recurse == false)
            {
                return count;
            }

            // recurse into sub folders
            foreach (LcGrFileDesc desc in matching_folder.FindAll(x => x.Type == LcGrFileDescFileType.Folder))
            {
                count = count + GetNumMergedModels(project, data_lock, recurse, desc.Id);
            }
            return count;
        }

        /// <summary>
        /// Get a merged model by index.  The index order matches the index order of
		/// GetNumMergedModelTreeItems.
		/// Assumes the merged model is in the root folder of the project.
        /// </summary>
        /// <param name="idx">the model index</param>
        /// <param name="project">the project</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns>model description</returns>
        public override LcGrFileDesc GetMergedModel(int idx, Guid project, LcGrDataLock data_lock)
        {
            return GetMergedModel(idx, project, data_lock, Guid.Empty);
        }

		/// <summary>
		/// Get a merged model by index.  The index order matches the index order of
		/// GetNumMergedModelTreeItems.
		/// </summary>
		/// <param name="idx">the model index</param>
		/// <param name="project">the project</param>
		/// <param name="data_lock">the data lock</param>
		/// <param name="folder">the folder</param>
		/// <returns>model description</returns>
		public override LcGrFileDesc GetMergedModel(int idx, Guid project, LcGrDataLock data_lock, Guid folder)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            List<LcGrFileDesc> matching_folder = GetFolderListing(project_contents.m_merged_models, project_contents.m_merged_model_root_guid, folder, data_lock);
            // As with GetModel, a missing listing or bad index throws instead of returning null.
            return new LcGrFileDesc(matching_folder[idx]);

        }

		/// <summary>
		/// Find a merged model even if it is in a sub folder.
		/// </summary>
		/// <param name="id">the ID of the model of interest.</param>
		/// <param name="project">the project it is in</param>
		/// <param name="data_lock">the data lock</param>
		/// <returns>model description or null if merged model not found</returns>
		public override LcGrFileDesc FindMergedModel(Guid id, Guid project, LcGrDataLock data_lock)
        {
            return FindMergedModel(x => x.Id == id, project, data_lock);
        }

        /// <summary>
        /// Find a merged model using a criterion.
        /// </summary>
        /// <param name="condition">the criterion</param>
        /// <param name="project">the project it is in</param>
        /// <param name="data_lock">the data lock</param>
        /// <returns></returns>
        public LcGrFileDesc FindMergedModel(Func<LcGrFileDesc, bool> condition, Guid project, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }
            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            LcGrFileDesc found = project_contents.m_merged_models.Values.SelectMany(x => x).FirstOrDefault(condition);
            if (found == null)
            {
                return null;
            }
            return new LcGrFileDesc(found);
        }

        /// <summary>
        /// Clear all merged models.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
		/// <param name="project">the project</param>
		public override void ResetMergedModels(LcGrDataLock data_lock, Guid project)
		{
            ValidateLock(data_lock);
            if (project == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("project", "cannot be an empty GUID");
            }

            ProjectContents project_contents = GetProjectContents(project);
            // also validates project

            project_contents.m_merged_models.Clear();
            // The version store is cleared together with the tree so stale merged versions cannot
            // be found.
            project_contents.m_merged_model_versions_store.Clear();

			AddChange(LcGrChangeDescDataType.MergedModel, LcGrChangeDescChangeType.Reset, Guid.Empty, project, Guid.Empty, data_lock);
		}

        /// <summary>
        /// Check the parse status of all the models in the supplied list of model version IDs
        /// </summary>
        /// <param name="model_version_ids">list of model version IDs</param>
        /// <returns>the worst parse status</returns>
        public LcGrFileDescParseStatus CheckModelVersionParseStatuses(List<LcGrUriDesc> model_version_ids, Progress progress, LcGrSynchContext sync_context)
        {
            // The list must have at least one entry; the first entry's project is used for all of
            // them.
            List<LcGrUriDesc> ids_to_retrieve;
            {
                using (new DataLockHelper(this))
                {
                    // I can't imagine why there would be submodels of different versions, but hey, you never know...
                    ProjectContents project_contents = GetProjectContents(model_version_ids[0].ProjectId);

                    // A version is fetched again unless the sync context already has it or the
                    // cache holds it with a successful parse, so failed or running parses are
                    // always rechecked.
                    ids_to_retrieve = model_version_ids.Where(x => !sync_context.IsVersionSynched(x.VersionId)).Where(x =>
                       !(project_contents.m_model_versions_store.ContainsKey(x.VersionId)
                       && project_contents.m_model_versions_store[x.VersionId].ParseStatus == LcGrFileDescParseStatus.ParseStatusSuccess)).ToList();
                }
            }

            // if all those model versions IDs were already synched, then we can skip this block altogether
            if (ids_to_retrieve.Count > 0)
            {
                // The sub-operation takes 40% of the caller's progress range.
                ProgressSubOpHelper retrieve_model_subtask_progress = new ProgressSubOpHelper(progress, 0.4, LcUResource.FindStringRequired("lcodpgluerest_checking_model_availability")); // 40%

                var get_model_version = new TaskRetrieveModelDescsByVersion(ids_to_retrieve, progress);
                TaskManager.Instance.RunOneShotTask(get_model_version);
                get_model_version.Wait();
                // A failed fetch reports Error before the cancel check, so a cancel that makes the
                // task fail is reported as Error.
                if (!get_model_version.LastRunSuccessful)
                {
                    return LcGrFileDescParseStatus.ParseStatusError;
                }

                // check for user cancellation
				if (progress != null && progress.IsCanceled)
				{
					return LcGrFileDescParseStatus.ParseStatusCancelled;
				}

                // data should now be available in the cache; update the sync context
                foreach (LcGrUriDesc id in ids_to_retrieve)
                {
                    // GetModelVersion takes the lock itself and may fetch again if the version is
                    // still missing.
                    sync_context.SetVersionSynched(id.VersionId, GetModelVersion(id));
                }
            }

            using (new DataLockHelper(this))
            {
                // I can't imagine why there would be submodels of different versions, but hey, you never know...
                ProjectContents project_contents = GetProjectContents(model_version_ids[0].ProjectId);

                // The worst status wins through Max, so the enum values must be ordered from best
                // to worst; every ID must now be in the store or the indexer throws.
                return model_version_ids.Select(x => project_contents.m_model_versions_store[x.VersionId].ParseStatus).Max();
            }
        }

        /// <summary>
        /// Check the parse status of the supplied model version ID.  Returns a severity indication
        /// with the worst parse status always being returned first.
        /// </summary>
        /// <param name="ids">model version ID</param>
        /// <returns>the parse status</returns>
        public override LcGrFileDescParseStatus CheckModelVersionParseStatus(LcGrUriDesc ids, Progress progress, LcGrSynchContext sync_context)
		{
            return CheckModelVersionParseStatuses(new List<LcGrUriDesc>() { ids }, progress, sync_context);
		}

        /// <summary>
        /// Check the parse status of the supplied merged model version ID.  Returns a severity indication
        /// with the worst parse status always being returned first.  Returns information for the worst 
        /// underlying (non-merged) model.
        /// </summary>
        /// <param name="ids">merged model version ID</param>
        /// <returns>the parse status</returns>
        public override LcGrFileDescParseStatus CheckMergedModelVersionParseStatus(LcGrUriDesc ids, Progress progress, LcGrSynchContext sync_context)
        {
            LcGrAggregateDef agg_def = new LcGrAggregateDef();

            // Fetching the merged-model definition takes 20% of the progress range.
            using (new ProgressSubOpHelper(progress, 0.2, null))  // 20%
            {
                if (!GetAggregate(ids, agg_def))
                {
                    return LcGrFileDescParseStatus.ParseStatusError;
                }

                // check for user cancellation
				if (progress != null && progress.IsCanceled)
				{
					return LcGrFileDescParseStatus.ParseStatusCancelled;
				}
			}

            List<LcGrUriDesc> ids_list = new List<LcGrUriDesc>();
            // Sub-models whose IDs cannot be read are skipped rather than failing the check.
            for (int idx=0; idx<agg_def.GetNumSubModels(); idx++)
            {
                LcGrUriDesc sub_ids = new LcGrUriDesc();
                if (agg_def.GetIdsForSubModel(idx, sub_ids))
                {
                    ids_list.Add(sub_ids);
                }
            }

            // An empty list here reaches CheckModelVersionParseStatuses, which reads the first
            // entry.
            return CheckModelVersionParseStatuses(ids_list, progress, sync_context);
        }

        private void StoreModelVersion(Guid project_id, LcGrFileDesc file_desc, LcGrDataLock data_lock, bool is_latest)
        {
            ValidateLock(data_lock);
            ProjectContents project_contents = GetProjectContents(project_id);

            // Every version is kept in the store; only the latest also updates the folder tree.
            project_contents.m_model_versions_store[file_desc.VersionId] = file_desc;
            // If the parent folder has not been reconciled yet, the tree is left unchanged and
            // only the version store is updated.
            if (is_latest && (project_contents.m_models.ContainsKey(file_desc.ParentId)))
            {
                TreeUpdateOneFile(project_contents.m_models[file_desc.ParentId], file_desc, data_lock, LcGrChangeDescDataType.Model);
            }
        }

		internal LcGrFileDesc StoreModelVersion(string account_id, Guid project_id, model_info_response_v2 model_info, LcGrDataLock data_lock, bool is_latest)
		{
			ValidateLock(data_lock);
			ProjectContents project_contents = GetProjectContents(project_id);

            // The root folder GUID is passed so that a parent equal to the root is stored as
            // Guid.Empty, matching how the tree is keyed.
            LcGrFileDesc file_desc = MakeFileForFileInfo(model_info, account_id, project_id, project_contents.m_model_root_guid);
			StoreModelVersion(project_id, file_desc, data_lock, is_latest);
			return file_desc;
		}

		internal void DeleteModel(string account_id, Guid project_id, Guid resource_id, LcGrDataLock data_lock)
		{
			ValidateLock(data_lock);
			ProjectContents project_contents = GetProjectContents(project_id);
			// FindModel searches every folder, so the parent folder can be learned from the stored
			// entry.
			LcGrFileDesc file_desc = FindModel(resource_id, project_id, data_lock);
			if (file_desc == null)
			{
				// nothing to do
				return;
			}
			Guid parent_id = file_desc.ParentId;

            // The entry came from this folder, so the list must exist and the index is never -1.
            List<LcGrFileDesc> list = project_contents.m_models[parent_id];
            int idx = list.FindIndex(x => x.Id == resource_id);
            list.RemoveAt(idx);

            // remove ALL versions.
			List<Guid> keys_to_remove = project_contents.m_model_versions_store.Where(x => x.Value.Id == resource_id).Select(x => x.Key).ToList<Guid>();
			foreach (Guid key in keys_to_remove)
			{
				project_contents.m_model_versions_store.Remove(key);
			}

			// The deletion change carries the old parent so listeners can remove it from the right
			// folder.
			AddChange(LcGrChangeDescDataType.Model, LcGrChangeDescChangeType.Delete, resource_id, project_id, parent_id, data_lock);
		}

        private void StoreMergedModelVersion(Guid project_id, LcGrFileDesc file_desc, LcGrDataLock data_lock, bool is_latest)
        {
            ValidateLock(data_lock);
            ProjectContents project_contents = GetProjectContents(project_id);

            // Same rule as for models: all versions are stored, only the latest touches the tree.
            project_contents.m_merged_model_versions_store[file_desc.VersionId] = file_desc;
            if (is_latest && (project_contents.m_merged_models.ContainsKey(file_desc.ParentId)))
            {
                TreeUpdateOneFile(project_contents.m_merged_models[file_desc.ParentId], file_desc, data_lock, LcGrChangeDescDataType.MergedModel);
            }
        }

		internal LcGrFileDesc StoreMergedModelVersion(string account_id, Guid project_id, model_info_response_v2 model_info, LcGrDataLock data_lock, bool is_latest)
		{
			ValidateLock(data_lock);
			ProjectContents project_contents = GetProjectContents(project_id);

            // The merged-model root is used here, so merged models under their own root are keyed
            // under Guid.Empty.
            LcGrFileDesc file_desc = MakeFileForFileInfo(model_info, account_id, project_id, project_contents.m_merged_model_root_guid);
			StoreMergedModelVersion(project_id, file_desc, data_lock, is_latest);
			return file_desc;
		}

		internal void DeleteMergedModel(string account_id, Guid project_id, Guid resource_id, LcGrDataLock data_lock)
		{
			ValidateLock(data_lock);
			ProjectContents project_contents = GetProjectContents(project_id);
			LcGrFileDesc file_desc = FindMergedModel(resource_id, project_id, data_lock);
			if (file_desc == null)
			{
				// nothing to do
				return;
			}
			Guid parent_id = file_desc.ParentId;

			// The entry was found in this folder, so the list exists and the index is valid.
			List<LcGrFileDesc> list = project_contents.m_merged_models[parent_id];
			int idx = list.FindIndex(x => x.Id == resource_id);
			list.RemoveAt(idx);

			// remove ALL versions.
			List<Guid> keys_to_remove = project_contents.m_merged_model_versions_store.Where(x => x.Value.Id == resource_id).Select(x => x.Key).ToList<Guid>();
			foreach (Guid key in keys_to_remove)
			{
				project_contents.m_merged_model_versions_store.Remove(key);
			}

			AddChange(LcGrChangeDescDataType.MergedModel, LcGrChangeDescChangeType.Delete, resource_id, project_id, parent_id, data_lock);
		}

		/// <summary>
		/// Store an aggregate (merged model) definition
		/// </summary>
		/// <param name="agg_def">the definition</param>
		/// <param name="data_lock">the lock</param>
		public void StoreAggregate(LcGrAggregateDef agg_def, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Definitions are keyed by version ID alone, so storing the same version again
            // replaces the earlier one.
            m_aggregates[agg_def.Ids.VersionId] = agg_def;
        }

		/// <summary>
		/// Get details of a particular version of a merged model.
		/// </summary>
		/// <param name="ids">id and version number, supply Guid.Empty for latest version</param>
		/// <param name="agg_def">the aggregate specification to be filled in</param>
		/// <returns>true if detailed model version details were available, false if model doesn't exist or other error</returns>
		public override bool GetAggregate(LcGrUriDesc ids, LcGrAggregateDef agg_def)
        {
            LcGrAggregateDef found;
            // The cache is read without the data lock here; only the store after a fetch takes it.
            if (!m_aggregates.TryGetValue(ids.VersionId, out found))
            {
                // retrieve from server
                TaskRetrieveAggregateDetails task = new TaskRetrieveAggregateDetails(ids);
                TaskManager.Instance.RunOneShotTask(task);
                // The fetch is waited for on this thread, which must therefore not hold the data
                // lock the task may need.
                task.Wait();
                if (task.LastRunSuccessful)
                {
                    using (DataLockHelper dl = new DataLockHelper(this))
                    {
                        StoreAggregate(task.AggregateDef, dl.Lock);
                    }
                }
            }

            // try again to fetch it
            if (m_aggregates.TryGetValue(ids.VersionId, out found))
            {
                // The caller's object is filled by AssignFrom, so the cached definition is not
                // handed out.
                agg_def.AssignFrom(found);
                return true;
            }

            return false;
        }

		/// <summary>
		/// Retrieve the latest completed possible version of an existing aggregate
		/// </summary>
		/// <param name="ids">the ids of the aggregate, versionId must be empty guid</param>
		/// <returns>the latest version ID or empty GUID if we can't find one (e.g. one is in process)</returns>
		public override Guid GetLatestCompletedAggregateVersion(LcGrUriDesc ids)
        {
            TaskRetrieveLatestCompletedAggregate task = new TaskRetrieveLatestCompletedAggregate(ids);
            TaskManager.Instance.RunOneShotTask(task);
            task.Wait();
            if (task.LastRunSuccessful)
            {
                return task.VersionId;
            }
            else
            {
                return Guid.Empty;
            }
        }
        /// <summary>
        /// Save an aggregate to Glue.
        /// </summary>
        /// <param name="agg_def">aggregate model</param>
        /// <param name="nwf_file">nwf file or "" if none</param>
		/// <param name="progress">the progress object to update</param>
		/// <param name="uri">the generated URI</param>
		/// <returns>true if it was saved, false otherwise</returns>
		public override bool SaveAggregateToGlue(LcGrAggregateDef agg_def, string nwf_file, Progress progress, out string uri)
        {
            // A non-empty resource ID means the merged model already exists and gets a new
            // version; otherwise it is created.
            if (agg_def.Ids.ResourceId != Guid.Empty)
            {
                TaskUpdateAggregate task = new TaskUpdateAggregate(agg_def, nwf_file, progress);
                TaskManager.Instance.RunOneShotTask(task);
                task.Wait();
                if (task.LastRunSuccessful)
                {
                    // The URI is built from the IDs returned by the save, so it points at the
                    // version just stored.
                    UriForResourceVersion(task.SavedIds, agg_def.Name, out uri);
                    return true;
                }
            }
            else
            {
                TaskSaveNewAggregate task = new TaskSaveNewAggregate(agg_def, nwf_file, progress);
                TaskManager.Instance.RunOneShotTask(task);
                task.Wait();
                if (task.LastRunSuccessful)
                {
                    UriForResourceVersion(task.SavedIds, agg_def.Name, out uri);
                    return true;
                }
            }
            // The out value is always set; a failed save gives an empty URI.
            uri = "";
            return false;
        }

        /// <summary>
        /// Check the version status of a model version.
        /// </summary>
        /// <param name="ids">resource and version IDs (set version ID to GUID.Empty for current latest version)</param>
        /// <returns>version status</returns>
        public override LcGrInterfaceVersionStatus ResourceVersionCheck(LcGrUriDesc ids, LcGrSynchContext sync_context)
		{
			// The latest version of each resource is fetched at most once per sync context.
			if (!sync_context.IsResourceSynched(ids.ResourceId))
			{
                // Resource should either be a glue model or glue merged model
                // Don't necessarily know which one, so just always ask for the model as the query is exactly the same and model gives better info than merged model

                // hack: set model version ID to GUID.Empty to retrieve latest version
                LcGrUriDesc local_ids = new LcGrUriDesc(ids);
                // An empty version ID asks the task for the latest version.
                local_ids.VersionId = Guid.Empty;

                TaskRetrieveModelDescByVersion task = new TaskRetrieveModelDescByVersion(local_ids);
				TaskManager.Instance.RunOneShotTask(task);
				task.Wait();
				if (!task.LastRunSuccessful)
				{
					return LcGrInterfaceVersionStatus.Error;
				}

				// task has retrieved the latest id
				sync_context.SetResourceSynched(ids.ResourceId, task.FoundFileDesc);
				// A null result (resource not found) is still recorded as synched, so
				// CheckVersionStatus reports Missing without asking the server again.
				if (task.FoundFileDesc != null)
				{
					// also update individual version id record if there was one (could be null if user is looking at out of date data)
					sync_context.SetVersionSynched(task.FoundFileDesc.VersionId, task.FoundFileDesc);
				}
			}

			// Example: if the cached latest has version B and the caller holds version A, the
			// result is Older; the same version gives Same.
			return CheckVersionStatus(sync_context.GetCachedResourceFileDesc(ids.ResourceId), ids.VersionId);
		}

		private LcGrInterfaceVersionStatus CheckVersionStatus(LcGrFileDesc resource, Guid vs_version_id)
		{
			// resource should now be synched
			if (resource == null)
			{
				// can't find resource
				return LcGrInterfaceVersionStatus.Deleted;
			}

			// Any difference counts as Older; the version IDs are not ordered, so a newer local
			// version is also reported as Older.
			if (resource.VersionId != vs_version_id)
			{
				return LcGrInterfaceVersionStatus.Superseded;
			}

			return LcGrInterfaceVersionStatus.UpToDate;
		}

        /// <summary>
        /// Has the file size of the given version ID been determined?
        /// </summary>
        /// <param name="version_id">the version ID</param>
        /// <returns></returns>
        public override bool HasModelVersionFileSize(Guid version_id, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_model_version_file_sizes.ContainsKey(version_id);
        }
        /// <summary>
        /// Get the file size (of the latest version described by the given IDs).
        /// Must check HasModelVersionFileSize() first.
        /// </summary>
        /// <param name="version_id">the version ID</param>
        /// <returns></returns>
        public override ulong GetModelVersionFileSize(Guid version_id, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Throws KeyNotFoundException unless HasModelVersionFileSize returned true first.
            return m_model_version_file_sizes[version_id];
        }

        #endregion

        #region Change Log

        /// <summary>
        /// Get the number of changes in the current client-server synch changelog.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the number of changelog entries</returns>
        public override int GetNumChanges(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_changes.Count;
        }

        /// <summary>
        /// Get a change to accounts, projects, models or merged models.
        /// </summary>
        /// <param name="idx">index of changelog entry</param>
        /// <param name="data_lock">the data lock</param>
        public override LcGrChangeDesc GetChange(int idx, LcGrDataLock data_lock) 
        {
            ValidateLock(data_lock);
            // Returns a copy so callers cannot change the logged entry.
            return new LcGrChangeDesc(m_changes[idx]);
        }

        /// <summary>
        /// Clear the log of changes.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        public override void ClearChanges(LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            m_changes.Clear();
		}

        /// <summary>
        /// Inform the API that all changelog items have been processed, and cause the 
        /// relevant interface callbacks to be triggered for each processed item.  It is intended
        /// that clients call Get*Callback/Set*Callback in order to set up callbacks on each
        /// specialised type of change item.  Clients may, alternatively, use the change callback
        /// which is called for every changelog item.
        ///
        /// This method is a DataLock method and is therefore suitable for managed code.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        public override void ProcessChangesManaged(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Accounts and projects are processed before models so listeners can resolve the
            // parent items of model changes.
            ProcessAccountChanges();
            ProcessProjectChanges();
            ProcessModelChanges(data_lock);
            ProcessMergedModelChanges(data_lock);
            ProcessThumbnailChanges();
        }

        /// <summary>
        /// With no subscriber nothing is counted or sent; the log itself is left to ClearChanges.
        /// </summary>
        private void ProcessAccountChanges()
        {
            if (AccountsChanged == null)
            {
                return;
            }

            // we can't do anything with more than 50 changes: Recents list will reload itself from the live Glue data.
            int count = m_changes.Count(x => x.DataType == LcGrChangeDescDataType.Account);
            // More than 50 account changes collapse into one reset stamped with the latest change
            // number.
            if (count > 50)
            {
                if (AccountsChanged != null)
                {
					LcGrChangeDesc desc = new LcGrChangeDesc(LcGrChangeDescDataType.Account, LcGrChangeDescChangeType.Reset, "", Guid.Empty, Guid.Empty, m_latest_change_number);
					AccountsChanged(new LcGrChangeDesc(desc));
                }
            }
            else
            {

                foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.Account))
                {
                    if (AccountsChanged != null)
                    {
                        LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
                        // The descriptor is copied twice before sending, so handlers never hold
                        // the logged entry.
                        AccountsChanged(new LcGrChangeDesc(lc_desc));
                    }
                }
            }
        }

        private void ProcessProjectChanges()
        {
            if (ProjectsChanged == null)
            {
                return;
            }

            // we can't do anything with more than 50 changes: Recents list will reload itself from the live Glue data.
            int count = m_changes.Count(x => x.DataType == LcGrChangeDescDataType.Project);
            // More than 50 project changes collapse into one reset carrying the latest change
            // number.
            if (count > 50)
            {
                if (ProjectsChanged != null)
                {
					LcGrChangeDesc desc = new LcGrChangeDesc(LcGrChangeDescDataType.Project, LcGrChangeDescChangeType.Reset, Guid.Empty, Guid.Empty, Guid.Empty, m_latest_change_number);
					ProjectsChanged(new LcGrChangeDesc(desc));
                }
            }
            else
            {

                foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.Project))
                {
                    if (ProjectsChanged != null)
                    {
                        LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
                        ProjectsChanged(new LcGrChangeDesc(lc_desc));
                    }
                }
            }
        }

        private void ProcessModelChanges(LcGrDataLock data_lock)
        {
            if (ModelsChanged == null)
            {
                return;
            }

            // compress all changes in the thumbnails project into a single 'reset' call, but leave everything else unprocessed
			int count = m_changes.Count(x => x.DataType == LcGrChangeDescDataType.Model && x.ProjectId == GetThumbnailsProject(data_lock));
			// Over 50 changes in the thumbnails project: changes in other projects are still sent
			// one by one, then a single reset covers the thumbnails project.
			if (count > 50)
			{
				foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.Model && x.ProjectId != GetThumbnailsProject(data_lock)))
				{
					if (ModelsChanged != null)
					{
						LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
						ModelsChanged(lc_desc);
					}
				}
				// The project ID goes in the fifth argument, the position the shared AddChange
				// overloads use for the project when they build a change.
				LcGrChangeDesc thumbnails_project_reset = new LcGrChangeDesc(LcGrChangeDescDataType.Model, LcGrChangeDescChangeType.Reset, Guid.Empty, Guid.Empty, GetThumbnailsProject(data_lock), m_latest_change_number);
				if (ModelsChanged != null)
				{
					ModelsChanged(new LcGrChangeDesc(thumbnails_project_reset));
				}
			}
			else
            {
                // At 50 or fewer changes, every model change in every project is sent
                // individually.
                foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.Model))
                {
                    if (ModelsChanged != null)
                    {
                        LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
                        ModelsChanged(lc_desc);
                    }
                }
            }
        }

        private void ProcessMergedModelChanges(LcGrDataLock data_lock)
        {
            if (MergedModelsChanged == null)
            {
                return;
            }

			// compress all changes in the thumbnails project into a single 'reset' call, but leave everything else unprocessed
			int count = m_changes.Count(x => x.DataType == LcGrChangeDescDataType.MergedModel && x.ProjectId == GetThumbnailsProject(data_lock));
			if (count > 50)
			{
				foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.MergedModel && x.ProjectId != GetThumbnailsProject(data_lock)))
				{
					if (MergedModelsChanged != null)
					{
						LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
						MergedModelsChanged(lc_desc);
					}
				}
				// A single reset replaces all the thumbnails-project merged-model changes.
				LcGrChangeDesc thumbnails_project_reset = new LcGrChangeDesc(LcGrChangeDescDataType.MergedModel, LcGrChangeDescChangeType.Reset, Guid.Empty, Guid.Empty, GetThumbnailsProject(data_lock), m_latest_change_number);
				if (MergedModelsChanged != null)
				{
					MergedModelsChanged(new LcGrChangeDesc(thumbnails_project_reset));
				}
			}
			else
            {
                foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.MergedModel))
                {
                    if (MergedModelsChanged != null)
                    {
                        LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
                        MergedModelsChanged(lc_desc);
                    }
                }
            }
        }

        private void ProcessThumbnailChanges()
        {
            // Thumbnail changes are never collapsed, whatever their number.
            foreach (LcGrChangeDesc desc in m_changes.Where(x => x.DataType == LcGrChangeDescDataType.Thumbnail))
            {
                if (ThumbnailsChanged != null)
                {
                    LcGrChangeDesc lc_desc = new LcGrChangeDesc(desc);
                    ThumbnailsChanged(new LcGrChangeDesc(lc_desc));
                }
            }
        }

        /// <summary>
        /// Get the latest change number (index plus one) in the change log.
        /// </summary>
        /// <param name="data_lock">the data lock</param>
        /// <returns>the latest change number</returns>
        public override int GetLatestChangeNumber(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Starts at -1, so the first change gets number 0 and the value equals the number of
            // changes added since start-up minus one.
            return m_latest_change_number;
        }
        #endregion

        #region Error Log

        /// <summary>
        /// Add an error to the error log.
        /// </summary>
        /// <param name="data_lock">the lock</param>
        /// <param name="error">the error log entry</param>
        public void AddError(LcGrDataLock data_lock, LcGrErrorDesc error)
        {
            ValidateLock(data_lock);
            // The log holds at most one entry per job ID; a new error replaces the old one for the
            // same job.
            LcGrErrorDesc e = m_errors.FirstOrDefault(x => x.JobId == error.JobId);
            // The check compares with !=, so an entry differing from the stored one replaces it,
            // is logged and sets the status flag.
            if (e == null || e != error)
            {
                LcUError.LogWideString("BIM360GlueError. JobId: " + error.JobId + ". Description: " + error.Description);
                m_errors.RemoveAll(x => x.JobId == error.JobId);
                m_errors.Add(error);
                m_glue_status_changed = true;
            }
        }

        /// <summary>
        /// Mark an error in the error log as fixed for a given job ID.
        /// </summary>
        /// <param name="data_lock">the lock</param>
        /// <param name="job_id">the job ID of the error log</param>
        /// <param name="state">expected to always be ErrorStateFixed but here for completeness</param>
        public void UpdateErrorState(LcGrDataLock data_lock, string job_id, LcGrErrorDescErrorState state)
        {
            ValidateLock(data_lock);
            LcGrErrorDesc x = m_errors.FirstOrDefault(e => e.JobId == job_id);
            if (x != null && x.ErrorState != state)
            {
                // A new entry with a fresh UTC time is built rather than changing the stored one,
                // so the replaced entry moves to the end of the log.
                LcGrErrorDesc desc = new LcGrErrorDesc(x.TaskName, x.JobId, x.Description, x.Details, state, DateTime.UtcNow);
                AddError(data_lock, desc);
                m_glue_status_changed = true;
            }
        }

        /// <summary>
        /// Get the number of entries in the error log. These are sorted in ascending
        /// order of UTC timestamp.
        /// </summary>
        /// <returns>the number of errors</returns>
        public override int GetNumErrors(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            return m_errors.Count;
        }

        /// <summary>
        /// Get the number of entries in the error log that haven't had an action applied to them.
        /// </summary>
        /// <returns>the number of errors</returns>
        public int GetNumNotFixedErrors(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Counts every entry whose state is not Fixed.
            return m_errors.Count(x => x.ErrorState != LcGrErrorDescErrorState.Fixed);
        }

        /// <summary>
        /// Get an entry in the error log. Entries are sorted in ascending order of UTC timestamp.
        /// </summary>
        /// <param name="idx">the entry to report</param>
        /// <returns>the error description or null if not available</returns>
        public override LcGrErrorDesc GetError(int idx, LcGrDataLock data_lock) 
        {
            ValidateLock(data_lock);
            // Returns a copy; an index out of range throws rather than returning null.
            return new LcGrErrorDesc(m_errors[idx]);
        }

        /// <summary>
        /// Inform the UI that the error log has changed.
        /// 
        /// This method is a DataLock method and is therefore suitable for managed code.
        /// </summary>
        public override void ProcessErrorsManaged(LcGrDataLock data_lock)
		{
            // Only checks the lock; error display is driven through GlueStatusChanged.
            ValidateLock(data_lock);
        }
        #endregion

        #region Glue status changed

        /// <summary>
        /// Inform the UI that the glue status may have changed.
        /// 
        /// This method is a DataLock method and is therefore suitable for managed code.
        /// </summary>
        public override void ProcessGlueStatusChangedManaged(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // The flag stays set when nobody listens, so the change is reported to the first
            // subscriber on a later call.
            if (m_glue_status_changed && GlueStatusChanged != null)
			{
				GlueStatusChanged();
				// Cleared only after the handler returns; a handler that throws leaves the flag
				// set for the next call.
				m_glue_status_changed = false;
			}
		}

		#endregion

		#region URI decoding/encoding

		/// <summary>
		/// Work out a URI for a particular resource version
		/// </summary>
		/// <param name="ids">account ID, project ID, resource ID and version ID</param>
		/// <param name="display_name">the name to be proposed for the URI (extension added automatically)</param>
		/// <param name="uri">the URI</param>
		public override void UriForResourceVersion(LcGrUriDesc ids, string display_name, out string uri)
		{
			if (string.IsNullOrEmpty(ids.AccountId))
			{
				throw new ArgumentException("ids.AccountId must have value");
			}
			if (ids.ProjectId == Guid.Empty)
			{
				throw new ArgumentException("ids.ProjectId must have value");
			}
			// Projects need no resource or version ID; every other type needs both.
			if (ids.ResourceId == Guid.Empty && ids.UriType != LcGrUriDescUriType.Project)
			{
				throw new ArgumentException("ids.ResourceId must have value");
			}
			if (ids.VersionId == Guid.Empty && ids.UriType != LcGrUriDescUriType.Project)
			{
				throw new ArgumentException("Ids.VersionId must have value");
			}
			if (string.IsNullOrEmpty(display_name))
			{
				throw new ArgumentException("display_name must have value");
			}
			// Project URIs never carry a parent, so the version 1 layout is always used for them.
			if (ids.UriType == LcGrUriDescUriType.Project && ids.HasParentId)
			{
				throw new ArgumentException("cannot specify ParentId for a project");
			}

			// append extension if there isn't one
			string leaf_name = display_name;
			// Extensions are appended unconditionally; a name that already ends in the extension
			// gets it twice.
			if (ids.UriType == LcGrUriDescUriType.MergedModel)
			{
				leaf_name = leaf_name + ".nwg";
			}
			else if (ids.UriType == LcGrUriDescUriType.Model)
			{
				leaf_name = leaf_name + ".nwd";
			}

			// The parent ID selects the layout: version 2 adds a parent segment, version 1 has
			// none.
			if (ids.HasParentId)
			{
				uri = "bim360://2/";
			}
			else
			{
				uri = "bim360://1/";
			}

			switch (ids.UriType)
			{
				case LcGrUriDescUriType.MergedModel:
					uri = uri + "mm/";
					break;
				case LcGrUriDescUriType.Model:
					uri = uri + "m/";
					break;
				case LcGrUriDescUriType.Project:
					uri = uri + "p/";
					break;
			}
			// "e" marks an existing resource; UriForNewResource uses "n" in this place.
			uri = uri + "e/";

			// Each part is URL-encoded so slashes in names cannot add extra path segments.
			uri = uri + WebUtility.UrlEncode(ids.AccountId) + "/";
			uri = uri + WebUtility.UrlEncode(ids.ProjectId.ToString()) + "/";

			if (ids.HasParentId)
			{
				uri = uri + WebUtility.UrlEncode(ids.ParentId.ToString()) + "/";
			}

			if (ids.UriType == LcGrUriDescUriType.Project)
			{
				// project type ends here: no resource or version id, and no extension
				uri = uri + "/";
				uri = uri + "/";
			}
			else
			{
				uri = uri + WebUtility.UrlEncode(ids.ResourceId.ToString()) + "/";
				uri = uri + WebUtility.UrlEncode(ids.VersionId.ToString()) + "/";
			}

            uri = uri + WebUtility.UrlEncode(leaf_name);
		}

        /// <summary>
        /// Work out a URI for a new resource that has not yet been stored
        /// </summary>
        /// <param name="ids">account ID, project ID, parent ID</param>
        /// <param name="display_name">the name to be proposed for the URI (extesion added automatically)</param>
        /// <param name="uri">the URI</param>
        public override void UriForNewResource(LcGrUriDesc ids, string display_name, out string uri)
        {
			if (string.IsNullOrEmpty(ids.AccountId))
			{
				throw new ArgumentException("ids.AccountId must have value");
			}
			if (ids.ProjectId == Guid.Empty)
			{
				throw new ArgumentException("ids.ProjectId must have value");
			}
			if (string.IsNullOrEmpty(display_name))
			{
				throw new ArgumentException("display_name must have value");
			}
			// A new resource must name the folder it will be created in, so it always uses the
			// version 2 layout.
			if (ids.HasParentId == false)
			{
				throw new ArgumentException("ids must have ParentId set");
			}

            // append extension if there isn't one
            string leaf_name = display_name;
            // Only models and merged models get a type segment; any other type leaves it out, so
            // the result would not parse.
            uri = "bim360://2/";
            if (ids.UriType == LcGrUriDescUriType.MergedModel)
			{
				leaf_name = leaf_name + ".nwg";
                uri = uri + "mm/";
            }
            else if (ids.UriType == LcGrUriDescUriType.Model)
			{
				leaf_name = leaf_name + ".nwd";
                uri = uri + "m/";
            }

			// We don't call SaveAs on glue projects so we don't need to handle UriType == LcGrUriDescUriTypeGlueProject

            uri = uri + "n/";
            uri = uri + WebUtility.UrlEncode(ids.AccountId) + "/";
            uri = uri + WebUtility.UrlEncode(ids.ProjectId.ToString()) + "/";
			uri = uri + WebUtility.UrlEncode(ids.ParentId.ToString()) + "/";
			// no resource or version ID
			uri = uri + "/";
			uri = uri + "/";
			uri = uri + WebUtility.UrlEncode(leaf_name);
		}

        /// <summary>
        /// Parse a URI.
        /// </summary>
		/// <param name="uri">the URI</param>
		/// <param name="uri_desc">the URI description, as below, if return value is not lcGrInterfaceParseUriError</param>
		/// <param name="display_name">the display name, including any prefix or extension that is present in the URI</param>
		/// <returns>result of parsing</returns>
		public override LcGrInterfaceParseUriResult ParseUri(string uri, LcGrUriDesc uri_desc, out string display_name)
        {
            display_name = null;

            try
            {
                string[] split = uri.Split('/');
                int path_len = split.GetUpperBound(0) + 1;

                // Fewer than three parts cannot hold the scheme and version.
                if (path_len < 3)
                {
                    return LcGrInterfaceParseUriResult.Fail;
                }

                // first three elements are bim360// etc.
                string path_prefix = WebUtility.UrlDecode(split[0]);
                if (path_prefix != "bim360:")
                {
                    return LcGrInterfaceParseUriResult.Fail;
                }

                // A non-numeric version throws and is turned into a parse error by the catch
                // below.
                int path_version = Int32.Parse(split[2]);

                // Versions 3 and 2 have their own layouts; anything above 1 not handled is
                // rejected, and the code below handles version 1 (and any smaller number).
                if (path_version == 3)
                {
                    return ParseV3Uri(split, path_len, uri_desc, out display_name);
                }
				else if (path_version == 2)
				{
					return ParseV2Uri(split, path_len, uri_desc, out display_name);
				}
				else if (path_version > 1)
                {
                    return LcGrInterfaceParseUriResult.Fail;
                }

                // correct number of path elements?
                if (path_len != 10)
                {
                    return LcGrInterfaceParseUriResult.Fail;
                }

                // what type are we?
                LcGrInterfaceParseUriResult result;
                string version_type = split[3];
                switch (version_type)
                {
                    case "m":
                        uri_desc.UriType = LcGrUriDescUriType.Model;
                        break;
                    case "mm":
                        uri_desc.UriType = LcGrUriDescUriType.MergedModel;
                        break;
                    case "p":
                        uri_desc.UriType = LcGrUriDescUriType.Project;
                        break;
                    default:
                        return LcGrInterfaceParseUriResult.Fail;
                }

                // parse and decode the virtual path
                switch (split[4])
                {
                    case "e":
                        result = LcGrInterfaceParseUriResult.ResourceVersion;
                        break;
                    case "n":
                        result = LcGrInterfaceParseUriResult.NewResource;
                        break;
                    default:
                        return LcGrInterfaceParseUriResult.Fail;
                }

                // An empty account segment is rejected before decoding.
                if (String.IsNullOrEmpty(split[5]))
                {
                    return LcGrInterfaceParseUriResult.Fail;
                }
                uri_desc.AccountId = WebUtility.UrlDecode(split[5]);

                uri_desc.ProjectId = Guid.Parse(WebUtility.UrlDecode(split[6]));

                // resource ID and version ID are mandatory for models and merged models unless we
                // are saving a new resource.  For projects, they must be absent.
                if (result == LcGrInterfaceParseUriResult.ResourceVersion && uri_desc.UriType != LcGrUriDescUriType.Project)
                {
                    uri_desc.ResourceId = Guid.Parse(WebUtility.UrlDecode(split[7]));
					uri_desc.VersionId = Guid.Parse(WebUtility.UrlDecode(split[8]));
				}
                else
                {
                    // New resources and projects must leave the resource and version segments
                    // empty.
                    if (!String.IsNullOrEmpty(split[7]) || !String.IsNullOrEmpty(split[8]))
                    {
                        return LcGrInterfaceParseUriResult.Fail;
                    }
                }

                // count how many elements we have when interpreting the proposed file path as a filesystem path
                if (String.IsNullOrEmpty(split[9]))
                {
                    return LcGrInterfaceParseUriResult.Fail;
                }
                display_name = WebUtility.UrlDecode(split[9]);

                // only accept merged models as URIs if they have a .nwg extension
                if (uri_desc.UriType == LcGrUriDescUriType.MergedModel)
                {
                    // A merged-model URI without a .nwg name, compared case-insensitively, is
                    // rejected.
                    if (!display_name.ToLowerInvariant().EndsWith(".nwg"))
                    {
                        return LcGrInterfaceParseUriResult.Fail;
                    }
                }

                // remove trailing extension
                if (uri_desc.UriType != LcGrUriDescUriType.Project)
				{
                    // Example: "Tower.nwd" gives display name "Tower"; project names keep any dots
                    // they contain.
                    display_name = WithoutExtension(display_name);
				}

				return result;
            }
            catch (System.Exception)
            {
                return LcGrInterfaceParseUriResult.Fail;
            }
        }

        private LcGrInterfaceParseUriResult ParseV2Uri(string[] split, int path_elements, LcGrUriDesc uri_desc, out string display_name)
        {
			display_name = null;

			try
			{
				int path_version = Int32.Parse(split[2]);

				// correct number of path elements?
				if (path_elements != 11)
				{
					return LcGrInterfaceParseUriResult.Fail;
				}

				if (path_version != 2)
				{
					return LcGrInterfaceParseUriResult.Fail;
				}

				// what type are we?
				LcGrInterfaceParseUriResult result;
				string version_type = split[3];
				switch (version_type)
				{
					case "m":
                        uri_desc.UriType = LcGrUriDescUriType.Model;
						break;
					case "mm":
                        uri_desc.UriType = LcGrUriDescUriType.MergedModel;
						break;
					case "p":
                        uri_desc.UriType = LcGrUriDescUriType.Project;
                        break;
					default:
						return LcGrInterfaceParseUriResult.Fail;
				}

				// parse and decode the virtual path
				switch (split[4])
				{
					case "e":
						result = LcGrInterfaceParseUriResult.ResourceVersion;
						break;
					case "n":
						result = LcGrInterfaceParseUriResult.NewResource;
						break;
					default:
						return LcGrInterfaceParseUriResult.Fail;
				}

				if (String.IsNullOrEmpty(split[5]))
				{
					return LcGrInterfaceParseUriResult.Fail;
				}
				uri_desc.AccountId = WebUtility.UrlDecode(split[5]);

				uri_desc.ProjectId = Guid.Parse(WebUtility.UrlDecode(split[6]));

				// parent ID is mandatory for all versioned URIs, could be empty for new URIs and real URI types respectively
				if (!String.IsNullOrEmpty(split[7]))
				{
					uri_desc.ParentId = Guid.Parse(WebUtility.UrlDecode(split[7]));
				}
				else
				{
					uri_desc.RemoveParentId();
				}

				// resource ID and version ID are mandatory for models and merged models unless we
				// are saving a new resource.  For projects, they must be absent.
				if (result == LcGrInterfaceParseUriResult.ResourceVersion && uri_desc.UriType != LcGrUriDescUriType.Project)
				{
					uri_desc.ResourceId = Guid.Parse(WebUtility.UrlDecode(split[8]));
					uri_desc.VersionId = Guid.Parse(WebUtility.UrlDecode(split[9]));
				}

				// count how many elements we have when interpreting the proposed file path as a filesystem path
				if (String.IsNullOrEmpty(split[10]))
				{
					return LcGrInterfaceParseUriResult.Fail;
				}
				display_name = WebUtility.UrlDecode(split[10]);

				// only accept merged models as URIs if they have a .nwg extension
				if (uri_desc.UriType == LcGrUriDescUriType.MergedModel)
				{
					if (!display_name.ToLowerInvariant().EndsWith(".nwg"))
					{
						return LcGrInterfaceParseUriResult.Fail;
					}
				}

                // remove trailing extension
                if (uri_desc.UriType != LcGrUriDescUriType.Project)
				{
					display_name = WithoutExtension(display_name);
				}

				return result;
			}
			catch (System.Exception)
			{
				return LcGrInterfaceParseUriResult.Fail;
			}
		}

		private LcGrInterfaceParseUriResult ParseV3Uri(string[] split, int path_elements, LcGrUriDesc uri_desc, out string display_name)
		{
			display_name = null;

			try
			{
				int path_version = Int32.Parse(split[2]);

				// correct number of path elements?
				if (path_elements != 9)
				{
					return LcGrInterfaceParseUriResult.Fail;
				}
				if (path_version != 3)
				{
					return LcGrInterfaceParseUriResult.Fail;
				}

				// what type are we?
				string version_type = split[3];
				// Version 3 is only for models and merged models; projects have no unversioned
				// form.
				switch (version_type)
				{
					case "m":
                        uri_desc.UriType = LcGrUriDescUriType.Model;
						break;
					case "mm":
                        uri_desc.UriType = LcGrUriDescUriType.MergedModel;
						break;
					default:
						return LcGrInterfaceParseUriResult.Fail;
				}

				// verify that we are a V3 type of URI
				string exists_flag = split[4];
				// Only existing resources can be unversioned, so the exists flag must be "e".
				if (exists_flag != "e")
				{
					return LcGrInterfaceParseUriResult.Fail;
				}

				if (String.IsNullOrEmpty(split[5]))
				{
					return LcGrInterfaceParseUriResult.Fail;
				}
				
				// take whatever fields we can find
				uri_desc.AccountId = WebUtility.UrlDecode(split[5]);
				uri_desc.ProjectId = Guid.Parse(WebUtility.UrlDecode(split[6]));
				// The parent is removed and the version set empty, so nothing from an earlier
				// parse on the same descriptor is left behind.
				uri_desc.RemoveParentId();
				uri_desc.ResourceId = Guid.Parse(WebUtility.UrlDecode(split[7]));
				uri_desc.VersionId = Guid.Empty;

				if (String.IsNullOrEmpty(split[8]))
				{
					return LcGrInterfaceParseUriResult.Fail;
				}
				display_name = WebUtility.UrlDecode(split[8]);

				// only accept merged models as URIs if they have a .nwg extension
				if (uri_desc.UriType == LcGrUriDescUriType.MergedModel)
				{
					if (!display_name.ToLowerInvariant().EndsWith(".nwg"))
					{
						return LcGrInterfaceParseUriResult.Fail;
					}
				}

				// remove trailing extension
				display_name = WithoutExtension(display_name);

				// A distinct result tells callers the version must still be looked up, as
				// ToVersionedUri does.
				return LcGrInterfaceParseUriResult.UnversionedResource;
			}
			catch (System.Exception)
			{
				return LcGrInterfaceParseUriResult.Fail;
			}
		}
		/// <summary>
		/// Unversion a URI so that a specific version becomes the latest version.
		/// This function will return the original URI if the URI is not recognised as a Glue URI.
		/// </summary>
		/// <param name="versioned_uri">the versioned URI</param>
		/// <param name="unversioned_uri">the unversioned URI</param>
		public override void ToUnversionedUri(string versioned_uri, out string unversioned_uri)
		{
			// The input is returned unchanged unless it is a fully versioned existing-resource
			// URI.
			unversioned_uri = versioned_uri;
            if (!IsGlueUri(versioned_uri))
                return;
			LcGrUriDesc desc = new LcGrUriDesc();
			string display_name;
			// Only a plain Ok result is converted; new-resource and already unversioned URIs are
			// returned as they are.
			if (ParseUri(versioned_uri, desc, out display_name) != LcGrInterfaceParseUriResult.ResourceVersion)
            {
                return;
            }
            UriForUnversionedResource(desc, display_name, out unversioned_uri);
		}

        /// <summary>
        /// Make an unversioned resource URI (i.e. a resource URI that will always relate to the latest version) given a set of resource Ids
		/// and a proposed name for the resource
		/// </summary>
        /// <param name="ids">ids of the resource</param>
        /// <param name="display_name">name for the file (e.g. the display name of the resource supplied by the user, extension will be added automatically)</param>
		/// <param name="uri">the URI</param>
		public void UriForUnversionedResource(LcGrUriDesc ids, string display_name, out string uri)
		{
			if (string.IsNullOrEmpty(ids.AccountId))
			{
				throw new ArgumentException("ids.AccountId must have value");
			}
			if (ids.ProjectId == Guid.Empty)
			{
				throw new ArgumentException("ids.ProjectId must have value");
			}
			if (ids.ResourceId == Guid.Empty && ids.UriType != LcGrUriDescUriType.Project)
			{
				throw new ArgumentException("ids.ResourceId must have value");
			}
			if (string.IsNullOrEmpty(display_name))
			{
				throw new ArgumentException("display_name must have value");
			}
			if (ids.UriType == LcGrUriDescUriType.Project)
			{
				// Projects have no unversioned URI; ParseV3Uri would reject one anyway.
				throw new ArgumentException("cannot make unversioned URI for project");
			}

			// append extension if there isn't one
			string leaf_name = display_name;
			if (ids.UriType == LcGrUriDescUriType.MergedModel)
			{
				leaf_name = leaf_name + ".nwg";
			}
			else if (ids.UriType == LcGrUriDescUriType.Model)
			{
				leaf_name = leaf_name + ".nwd";
			}

			uri = "bim360://3/";
			// We don't call SaveAs on glue projects so we don't need to handle UriType == LcGrUriDescUriTypeGlueProject

			switch (ids.UriType)
			{
				case LcGrUriDescUriType.MergedModel:
					uri = uri + "mm/";
					break;
				case LcGrUriDescUriType.Model:
					uri = uri + "m/";
					break;
			}
			uri = uri + "e/";
			uri = uri + WebUtility.UrlEncode(ids.AccountId) + "/";
			uri = uri + WebUtility.UrlEncode(ids.ProjectId.ToString()) + "/";
			uri = uri + WebUtility.UrlEncode(ids.ResourceId.ToString()) + "/";
			uri = uri + WebUtility.UrlEncode(leaf_name);
		}

		/// <summary>
		/// Attempt to turn a glue URI into an equivalent versioned URI
		/// </summary>
		/// <param name="uri">the URI to convert</param>
		/// <param name="versioned_uri">the output versioned URI</param>
        /// <param name="sync_context">to be used to obtain latest version from server network</param>
		/// <returns></returns>
		public override bool ToVersionedUri(string uri, out string versioned_uri, LcGrSynchContext sync_context)
		{
            LcGrUriDesc ids = new LcGrUriDesc();
            versioned_uri = uri;
			string display_name;
			// Any URI that is not unversioned, including unparseable ones, counts as success and
			// is returned unchanged.
			if (ParseUri(uri, ids, out display_name) != LcGrInterfaceParseUriResult.UnversionedResource)
			{
                return true;
            }

            // URI is unversioned: Need to fetch latest version
            if (!sync_context.IsResourceSynched(ids.ResourceId))
            {
                TaskRetrieveModelDescByVersion task = new TaskRetrieveModelDescByVersion(ids);
                TaskManager.Instance.RunOneShotTask(task);
                task.Wait();
                if (!task.LastRunSuccessful)
                {
                    return false;
                }

                // task has retrieved the latest model file; make sure it is synched in the caller also
                sync_context.SetResourceSynched(ids.ResourceId, task.FoundFileDesc);
                if (task.FoundFileDesc != null)
                {
                    // also update individual version id record (which might have been missing before)
                    sync_context.SetVersionSynched(task.FoundFileDesc.VersionId, task.FoundFileDesc);
                }
            }
            
            LcGrFileDesc latest = sync_context.GetCachedResourceFileDesc(ids.ResourceId);
            // A resource the server did not return cannot be converted, so the call fails.
            if (latest == null)
            {
                return false;
            }

            // now convert the URI to a versioned URI
            UriForResourceVersion(latest.Ids, display_name, out versioned_uri);

			return true;
		}

		#endregion

		#region Licensing

		/// <summary>
		/// Generate a token that can be used to request a Pelvotor license. This is specifically for Grid.
		/// </summary>
		/// <param name="request_id">a UUID for the request</param>
		/// Assumed lock on thread.
		/// <param name="environment">the server environment to request from (valid options: "DEV", "CUSTOMER_PREVIEW" and "PRODUCTION")</param>
		/// <param name="token">the token</param>
		/// <param name="token_hash">the token hash</param>
		/// <returns>true if a token was successfully generated</returns>
		public override bool RequestPelvotorToken(string request_id, string environment, out string token, out string token_hash)
        {
            string inline_token = "";
            string inline_token_hash = "";
            // Work runs as a task; the results are passed out through captured locals because the
            // lambda can only return a bool.
            TaskMethod task = new TaskMethod("Request license token", true, false, (() =>
            {
                Exception original_exception = null;
                using (DataLockHelper dl = new DataLockHelper(this))
                {
                    // try each account in turn - any should be able to service this request
                    int num_accounts = GetNumAccounts(dl.Lock);
                    // Accounts are tried in order until one returns a token; the last failure is
                    // kept to explain the final error.
                    for (int idx = 0; idx < num_accounts; ++idx)
                    {
                        // GetRestApi returns null for an account with no token; the call on it
                        // then throws and is caught below, so that account is skipped.
                        var glue = GetRestApi(dl.Lock, GetAccount(idx, dl.Lock).Id, true);
                        try
                        {
                            security_generate_offline_token_response_v1 result = glue.security_generate_offline_token(request_id, environment);
                            if (result != null && glue.mAPISuccess == true)
                            {
                                // got a token
                                inline_token_hash = result.token_hash;
                                inline_token = result.offline_token;
                                return true;
                            }
                            else
                            {
                                // REST api failed, carry on trying
                                throw new Exception(glue.mLastError);
                            }
                        }
                        catch (Exception ex)
                        {
                            // carry on trying
                            original_exception = ex;
                        }
                    }
                }
                // Reached only when every account failed or there were none; original_exception is
                // then the last failure or null.
                throw new GlueRestTaskException(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_RequestLicenseToken_Error1"), original_exception);
            }));
            // A single failure ends the task so the caller is not held up by retries.
            task.MaxFailures = 1;
            TaskManager.Instance.RunOneShotTask(task);
            task.Wait();
            // On failure both outputs are empty strings, never null.
            token = inline_token;
            token_hash = inline_token_hash;
            return task.LastRunSuccessful;
        }

        #endregion

        #region UpdateCheck

		/// <summary>
		/// Check whether Pelvotor can show software updates
		/// </summary>
		/// <returns>True if Pelvotor can show software updates, false otherwise.</returns>
		public override bool CanShowSoftwareUpdates()
		{
			// Updates can be shown only when the app manager's URL handler is registered.
			return IsAppManagerInstalled();
		}

		/// <summary>
		/// Navigate to Pelvotor software updates
		/// </summary>
		/// <returns>True on success, false otherwise.</returns>
		public override bool ShowSoftwareUpdates()
		{
			return StartAppManager();
		}

		#endregion

		#region .nwf attachments

		/// <summary>
		/// Download any attached .nwf on the supplied merged model version and store it locally
		/// </summary>
		/// <param name="account_id">the account being used</param>
		/// <param name="merged_model_info">the merged model let's call it</param>
		/// <param name="local_filename">optional path to a local .nwf file to save the attachment as - must not already exist</param>
		/// <returns></returns>
		public override LcGrInterfaceNwfDownloadStatus DownloadNwfData(string account_id, LcGrFileInfo merged_model_info, string local_filename, Progress progress)
        {
            // Success of the task and presence of an attachment are reported separately, so a
            // merged model without a .nwf is not an error.
            TaskDownloadNwfData task = new TaskDownloadNwfData(account_id, merged_model_info.GetId(), merged_model_info.GetVersionId(), local_filename, progress);
            TaskManager.Instance.RunOneShotTask(task);
            task.Wait();
            if (!task.LastRunSuccessful)
            {
                return LcGrInterfaceNwfDownloadStatus.NWF_DOWNLOAD_FAILED;
            }
            if (!task.HasNwf)
            {
                return LcGrInterfaceNwfDownloadStatus.NWF_DOWNLOAD_ABSENT;
            }
            return LcGrInterfaceNwfDownloadStatus.NWF_DOWNLOAD_PRESENT;
        }

		/// <summary>
		/// Compare nwf metadata on a currently loaded merged model with the one that is in a new uploaded merged model,
		/// comparing full metadata not just the hash
		/// </summary>
		/// <param name="account_id">the account being used</param>
		/// <param name="merged_model_loaded">the model already uploaded/checked out</param>
		/// <param name="merged_model_new">the new uploaded model</param>
		/// <returns></returns>
		public override LcGrInterfaceNwfCompareStatus CompareNwfMetadata(String account_id, LcGrFileInfo merged_model_loaded, LcGrFileInfo merged_model_new)
        {
            TaskRetrieveNwfMetadata task = new TaskRetrieveNwfMetadata(account_id, merged_model_loaded.GetId(), merged_model_loaded.GetVersionId(), merged_model_new.GetVersionId());
            TaskManager.Instance.RunOneShotTask(task);
            task.Wait();
            if (!task.LastRunSuccessful)
            {
                return LcGrInterfaceNwfCompareStatus.NWF_COMPARE_FAILED;
            }
            // The task compares full metadata; any difference is reported as modifications.
            if (!task.NwfsEqual)
            {
                return LcGrInterfaceNwfCompareStatus.NWF_COMPARE_NOT_EQUAL;
            }
            return LcGrInterfaceNwfCompareStatus.NWF_COMPARE_EQUAL;
        }

		/// <summary>
		/// Set the local nwf file path for the running instance
        /// (this is always the version being merged by default)
		/// </summary>
		/// <param name="filename">the local path</param>
		public override void SetNwfMergeFile(string filename)
		{
			// Stored as given; null is allowed and returned unchanged by GetNwfMergeFile.
			m_nwf_merge_file = filename;
		}

		/// <summary>
        /// Get the local nwf file path for the running instance; returns an empty string if none
        /// </summary>
		/// <param name="filename">the local path</param>
		public override void GetNwfMergeFile(out string filename)
        {
            filename = m_nwf_merge_file;
        }

        #endregion

        #region Reconcilation

        /// <summary>
        /// Returns OK when any usable account remains, OnlyReviewerAccounts when only reviewer
        /// memberships were seen, and NoAcounts otherwise.
        /// </summary>
        protected internal ReconcileAccountsResult ReconcileAccounts(user_company_list accounts, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // used to remove any accounts from the model which are no longer there
            HashSet<string> accounts_seen = new HashSet<string>();

            // reconcile accounts returned
            bool reviewer_only = false;
            for(int accounts_idx = 0; accounts_idx < accounts.company_count; ++accounts_idx)
            {
                // Reviewer accounts are never added, so they also count as unseen and any older
                // copy of them is deleted below.
                if (accounts.list[accounts_idx].user_type == "REVIEWER")
                {
                    // NEVER add REVIEWER accounts to our list
                    reviewer_only = true;
                    continue;
                }

                // A malformed company GUID throws here, before any change is logged for this
                // account.
                LcGrAccountDesc incoming = MakeAccountDesc(accounts.list[accounts_idx].company_id, accounts.list[accounts_idx].company_name, accounts.list[accounts_idx].user_type, Guid.Parse(accounts.list[accounts_idx].company_guid));

                // record that this account exists
                string incoming_id = incoming.Id;
                accounts_seen.Add(incoming_id);

                // find account in our internal representation
                int found_idx = m_accounts.FindIndex(x => x.Id == incoming_id);
                if (found_idx == -1)
                {
                    // reconcile accounts returned - add
                    m_accounts.Add(incoming);
                    AddChange(LcGrChangeDescDataType.Account, LcGrChangeDescChangeType.Add, incoming_id, Guid.Empty, Guid.Empty, data_lock);
                }
                else if (!m_accounts[found_idx].ValueEquals(incoming))
                {
                    // reconcile accounts returned - edit
                    m_accounts[found_idx] = incoming;
                    AddChange(LcGrChangeDescDataType.Account, LcGrChangeDescChangeType.Edit, incoming_id, Guid.Empty, Guid.Empty, data_lock);
                }
            }

            // reconcile accounts removed - this is deliberately done in reverse order as it makes the list deletion more efficient
            for (int i = m_accounts.Count - 1; i >= 0; --i)
            {
                // reconcile accounts no longer existing - delete
                if (!accounts_seen.Contains(m_accounts[i].Id))
                {
                    // The change is logged before removal so the ID is still read from the live
                    // entry.
                    AddChange(LcGrChangeDescDataType.Account, LcGrChangeDescChangeType.Delete, m_accounts[i].Id, Guid.Empty, Guid.Empty, data_lock);
                    m_accounts.RemoveAt(i);
                }
            }

			if (m_accounts.Count > 0)
			{
				return ReconcileAccountsResult.OK;
			}
			if (reviewer_only)
			{
				return ReconcileAccountsResult.OnlyReviewerAccounts;
			}
			return ReconcileAccountsResult.NoAcounts;
		}

        protected internal void ReconcileProjectsAddEdit(project_list_response_v1 projects, HashSet<Guid> projects_seen, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);

            // Iteration is bounded by page_size, so only one page is reconciled per call; the
            // caller collects IDs across pages in projects_seen.
            for (int projects_idx = 0; projects_idx < projects.page_size; ++projects_idx)
            {
                // record that this project exists
                Guid incoming_id = Guid.Parse(projects.project_list[projects_idx].project_id);
                // A null set skips the bookkeeping, for callers that do not intend to delete
                // afterwards.
                if (projects_seen != null)
                {
                    projects_seen.Add(incoming_id);
                }

                // find project in our internal representation
                int found_idx = m_projects.FindIndex(x => x.Id == incoming_id);
                
                // The account ID comes from the project entry, so ReconcileProjectsDelete can
                // limit deletion to one account.
                LcGrProjectDesc incoming = MakeProjectDesc(incoming_id, projects.project_list[projects_idx].project_name, projects.project_list[projects_idx].company_id);

                if (found_idx == -1)
                {
                    // reconcile projects returned - add
                    m_projects.Add(incoming);
                    AddChange(LcGrChangeDescDataType.Project, LcGrChangeDescChangeType.Add, incoming_id, Guid.Empty, Guid.Empty, data_lock);
                }
                else if (!m_projects[found_idx].ValueEquals(incoming))
                {
                    // reconcile projects returned - edit
                    m_projects[found_idx] = incoming;
                    AddChange(LcGrChangeDescDataType.Project, LcGrChangeDescChangeType.Edit, incoming_id, Guid.Empty, Guid.Empty, data_lock);
                }
            }
        }

        protected internal void ReconcileProjectsDelete(string account_id, HashSet<Guid> projects_seen, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);

            // reconcile projects removed (only from this account) - this is deliberately done in reverse order as it makes the list deletion more efficient
            for (int i = m_projects.Count - 1; i >= 0; --i)
            {
                // reconcile projects no longer existing - delete
                if (m_projects[i].AccountId == account_id && !projects_seen.Contains(m_projects[i].Id))
                {
                    AddChange(LcGrChangeDescDataType.Project, LcGrChangeDescChangeType.Delete, m_projects[i].Id, Guid.Empty, Guid.Empty, data_lock);
                    m_projects.RemoveAt(i);
                }
            }
        }

        protected internal void ReconcileProjectDetails(project_tree_response_v1 project_tree, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            Guid project_id = Guid.Parse(project_tree.project_id);
            // The GUID is parsed before this check; a malformed ID throws a FormatException rather
            // than this error.
            if (project_id == Guid.Empty)
            {
                throw new System.InvalidOperationException("No project to retrieve model from.");
            }
            ProjectContents project_contents = GetProjectContents(project_id);

            // Merged Models
            var merged_models_folder = project_tree.folder_tree.FirstOrDefault(x => x.name == WebUtility.UrlEncode("Merged Models"));
            if (merged_models_folder != null)
            {
                // The root GUID is set only once per project; later refreshes keep the first
                // value.
                if (project_contents.m_merged_model_root_guid == Guid.Empty)
                {
                    project_contents.m_merged_model_root_guid = Guid.Parse(merged_models_folder.object_id);
                }

                // Each tree gets its own duplicate set, so a model and a merged model with the
                // same ID do not clash.
                HashSet<Guid> duplicate_check = new HashSet<Guid>();
                ReconcileModelFolder(merged_models_folder,
                    project_contents.m_merged_models, project_contents.m_merged_model_versions_store,
                    LcGrChangeDescDataType.MergedModel,
                    data_lock, project_tree.company_id, project_id, project_contents.m_merged_model_root_guid, duplicate_check);
            }

            // Models
            var models_folder = project_tree.folder_tree.FirstOrDefault(x => x.name == WebUtility.UrlEncode("Models"));
            if (models_folder != null)
            {
                if (project_contents.m_model_root_guid == Guid.Empty)
                {
                    project_contents.m_model_root_guid = Guid.Parse(models_folder.object_id);
                }

                HashSet<Guid> duplicate_check = new HashSet<Guid>();
                ReconcileModelFolder(models_folder,
                    project_contents.m_models, project_contents.m_model_versions_store,
                    LcGrChangeDescDataType.Model,
                    data_lock, project_tree.company_id, project_id, project_contents.m_model_root_guid, duplicate_check);
            }
        }

        protected internal void SetModelVersionFileSize(Guid version_id, ulong model_size, LcGrDataLock data_lock)
        {
            // Only the first size stored for a version is kept; later values are ignored.
            if (!HasModelVersionFileSize(version_id, data_lock))
            {
                m_model_version_file_sizes[version_id] = model_size;
            }
        }

        private void ReconcileLoadedItems(PelvoTor.clr.LcOpKernel state, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            LcGrAggregateDef agg_def = new LcGrAggregateDef();
            // The conversion result is not checked; whatever sub-models were read are used.
            LcGrAggregateDefConversionResult result = GetLoadedSceneAsAggregate(state, agg_def);
            
            List<LcGrUriDesc> ids_list = GetIdsFromAggDef(agg_def);

            // Project and model IDs are set before accounts, so LoadedProjectChanged and
            // LoadedModelsChanged fire before LoadedAccountChanged.
            SetLoadedProjects(ids_list.Select(x => x.ProjectId).Distinct().ToList(), data_lock);
            SetLoadedModelIds( ids_list, data_lock);
            SetLoadedAccounts(ids_list.Select(x => x.AccountId).Distinct().ToList(), data_lock);
            SetLoadedFileIds(agg_def.Ids, data_lock);

			// A pending refresh request is consumed here, and the status flag is raised so the UI
			// updates.
			if (m_loaded_model_needs_refreshing)
			{
				m_loaded_model_needs_refreshing = false;
				m_glue_status_changed = true;
			}
		}

        #endregion

        #region Converters

        public LcGrAggregateDef ParseAggregate(MergedModelInfo_v3 aggregate, LcGrUriDesc ids)
        {
			// ids is stored as the definition's identity, so its version ID becomes the
			// aggregate's key when it is stored.
			LcGrAggregateDef ret = new LcGrAggregateDef(ids, aggregate.model_name);

            if (aggregate.merged_model_definition.WorldUnits.HasValue)
            {
                // Meters is the fallback if the unit code is not recognised by GlueUnitsToUnits.
                Units units = Units.Meters;
                LcGrInterface.GlueUnitsToUnits((int)aggregate.merged_model_definition.WorldUnits, ref units);
                ret.SetWorldUnits(units);
            }

            if (aggregate.merged_model_definition.WorldUpDirection != null)
            {
                Vector3D vec = new Vector3D(
                                aggregate.merged_model_definition.WorldUpDirection.X,
                                aggregate.merged_model_definition.WorldUpDirection.Y,
                                aggregate.merged_model_definition.WorldUpDirection.Z
                            );
                ret.SetWorldUp(vec);
            }

            if (aggregate.merged_model_definition.WorldFrontDirection != null)
            {
                Vector3D vec = new Vector3D(
                                aggregate.merged_model_definition.WorldFrontDirection.X,
                                aggregate.merged_model_definition.WorldFrontDirection.Y,
                                aggregate.merged_model_definition.WorldFrontDirection.Z
                            );
                ret.SetWorldFront(vec);
            }

            if (aggregate.merged_model_definition.WorldNorthDirection != null)
            {
                Vector3D vec = new Vector3D(
                                aggregate.merged_model_definition.WorldNorthDirection.X,
                                aggregate.merged_model_definition.WorldNorthDirection.Y,
                                aggregate.merged_model_definition.WorldNorthDirection.Z
                            );
                ret.SetWorldNorth(vec);
            }

            // Each sub-model's description is looked up, fetching it if needed, while no data lock
            // is held by this method.
            foreach (RestModelInstance model in aggregate.merged_model_definition.Models)
            {
                LcGrFileDesc model_desc = GetModelVersion(new LcGrUriDesc(
                    ids.AccountId,
                    ids.ProjectId,
                    Guid.Empty,
                    model.ModelId.Value,
                    model.VersionId.Value,
                    LcGrUriDescUriType.Model
                ));
                // One missing sub-model makes the whole definition fail with null.
                if (model_desc == null)
                {
                    return null;
                }

                AddModelToAggregate(ret, model, model_desc);
            }

            // The definition is locked once built, so it is not changed after it is handed out.
            ret.Lock();
            return ret;
        }

        public Autodesk.Bim360.Glue.Entities.V3.create_merged_model MakeCreateMergedModel(LcGrAggregateDef agg_def)
        {
            Autodesk.Bim360.Glue.Entities.V3.create_merged_model proposed = new Autodesk.Bim360.Glue.Entities.V3.create_merged_model();
            proposed.model_name = agg_def.Name;
			// An empty parent leaves parent_folder_id unset, leaving the folder choice to the
			// server.
			if (agg_def.Ids.ParentId != Guid.Empty)
			{
				proposed.parent_folder_id = agg_def.Ids.ParentId;
			}
            proposed.merged_model_definition = UnparseAggregate(agg_def);
            return proposed;
        }

        public Autodesk.Bim360.Glue.Entities.V3.update_merged_model MakeUpdateMergedModel(LcGrAggregateDef agg_def)
        {
            Autodesk.Bim360.Glue.Entities.V3.update_merged_model proposed = new Autodesk.Bim360.Glue.Entities.V3.update_merged_model();
			proposed.merged_model_definition = UnparseAggregate(agg_def);
            return proposed;
        }

        /// <summary>
        /// Example: DegToRad(180) is π and RadToDeg(π/2) is 90.
        /// </summary>
        private double DegToRad(double deg) { return deg / 180.0 * System.Math.PI; }
        private double RadToDeg(double rad) { return rad * 180.0 / System.Math.PI; }

        #endregion

        #region Implementation functions

        /// <summary>
        /// Get a Glue REST API V3 object.
        /// </summary>
        /// <param name="account_id">the account</param>
        /// <param name="require_authorisation">true to require an auth token, false otherwise</param>
        /// <returns></returns>
        internal IGlueClient GetRestApiV3(LcGrDataLock data_lock, string account_id, bool require_authorisation)
        {
            ValidateLock(data_lock);
            // The client is always created; only when authorisation is required is a session
            // attached.
            var ret = GlueClientFactory.Create(GetGlueRestServerTypeV3(), Autodesk.Bim360.Glue.Rest.Client.GlueClientType.ADESK_PELVOTOR, GetClientVersion(), null);

            if (require_authorisation)
            {
                Union2<string, Exception> o_auth_token = GetAuthToken(account_id, data_lock);

                // A missing token gives null through ?., and a stored failure gives null through
                // the error branch.
                return o_auth_token?.Match(
                    (auth_token) =>
                    {
                        Guid account_guid = GetAccountGuid(account_id, data_lock);
                        GlueClientFactory.AddSession(ret, auth_token, account_guid, account_id, true);
                        return ret;
                    },
                    (e) => null);
            }

            return ret;
        }

        /// <summary>
        /// Get a Glue REST API object.
        /// </summary>
        /// <param name="account_id">the account</param>
        /// <param name="require_authorisation">true to require an auth token, false otherwise</param>
        /// <returns></returns>
        internal GlueRESTAPI GetRestApi(LcGrDataLock data_lock, string account_id, bool require_authorisation)
        {
            ValidateLock(data_lock);
            string auth_token = "";
            if (require_authorisation)
            {
                Union2<string, Exception> o_auth_token = GetAuthToken(account_id, data_lock);
                // Both a missing token and a stored failure give null, and the method then returns
                // null.
                auth_token = o_auth_token?.Match((token) => token, (e) => null);
                if (auth_token == null)
                {
                    return null;
                }
            }

            // Without authorisation the token stays an empty string.
            return new GlueRESTAPI(GetGlueRestServerType(), GlueClientType.ADESK_PELVOTOR, account_id, GetClientVersion(), auth_token, RestApiDevKey);
        }

        /// <summary>
        /// Retrieve OAuth server URL.
        /// </summary>
        /// <returns>Oauth server URL</returns>
        public string GetOAuthServer()
        {
            GlueEnvironment env = GetGlueRestServerType();
            // Only the two production environments use the production sign-in server; every other
            // environment uses staging.
            if (env == GlueEnvironment.PRODUCTION || env == GlueEnvironment.PRODUCTION_EMEA)
            {
                return "https://accounts.autodesk.com";
            }
            else
            {
                return "https://accounts-staging.autodesk.com";
            }
        }
        /// <summary>
        /// Retrieve Admin server URL, used to "launch" HDR.
        /// </summary>
        /// <returns>Admin server URL</returns>
        public string GetAdminServer()
        {
            GlueEnvironment env = GetGlueRestServerType();
            // UNICORN maps to a local address; GetGlueRestServerType never returns it, so that
            // branch is reached only if that mapping changes.
            if (env == GlueEnvironment.DEV || env == GlueEnvironment.CUSTOMER_PREVIEW)
            {
                return "https://b2-dev.autodesk.com";
            }
            else if (env == GlueEnvironment.STAGING)
            {
                return "https://b2-staging.autodesk.com";
            }
            else if (env == GlueEnvironment.UNICORN)
            {
                return "https://localhost";
            }
            else if (env == GlueEnvironment.PRODUCTION)
            {
                return "https://b2.autodesk.com";
            }
            else if (env == GlueEnvironment.PRODUCTION_EMEA)
            {
                return "https://b2.eu.autodesk.com";
            }
            else
            {
                throw new System.InvalidOperationException("Unsupported server type");
            }
        }

		/// <summary>
		/// Retrieve FreeTrail server URL, used to "launch" HDR.
		/// </summary>
		/// <returns>FreeTrail server URL</returns>
		public string GetFreeTrialServer()
		{
			GlueEnvironment env = GetGlueRestServerType();
			if (env == GlueEnvironment.DEV || env == GlueEnvironment.CUSTOMER_PREVIEW)
			{
				return "https://b4-dev.autodesk.com/FreeTrial/";
			}
			else if (env == GlueEnvironment.STAGING)
			{
				return "https://b4-staging.autodesk.com/FreeTrial/";
			}
			else if (env == GlueEnvironment.PRODUCTION)
			{
				return "https://b4.autodesk.com/FreeTrial/";
			}
			else if (env == GlueEnvironment.PRODUCTION_EMEA)
			{
				return "https://b4.eu.autodesk.com/FreeTrial/";
			}
			else
			{
				throw new System.InvalidOperationException("Unsupported server type");
			}
		}

		/// <summary>
		/// Is the user an administrator of the given account or not?
		/// </summary>
        /// <param name="account">the account in question</param>
		/// <returns></returns>
		public bool IsAdmin(LcGrAccountDesc account)
        {
            // User types are compared exactly, case included.
            string type = account.UserType;
            if (type == "ADMIN" || type == "SUPERADMINISTRATOR" || type == "PROJECTADMIN")
            {
                return true;
            }
            return false;
        }

        private bool IsAppManagerInstalled()
        {
            // An absent key or value gives the empty default, which is read as not installed.
            string result = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\ADSK.ADAPPMGR\\shell\\open\\command", "", "");
            return !string.IsNullOrEmpty(result);
        }
        private string GetAppManagerUpdateURI()
        {
            string sessionfile = LcUSession.GetWideString("sessionfile");
            string build = LcUSession.GetWideString("session.version.release");
            // The platform is fixed at ENU64.
            string platform = "ENU64";
            string version = LcOpSecurity.GetInternalVersion();
            // The four parts are joined with '~' after "upi=": session file, build, platform,
            // version.
            return String.Format("adsk.adappmgr://cmd=showclient&upi={0}~{1}~{2}~{3}", sessionfile, build, platform, version);
        }

		private bool StartAppManager()
		{
			string uri = GetAppManagerUpdateURI();
			if (string.IsNullOrWhiteSpace(uri))
			{
				return false;
			}

			// Process.Start hands the custom scheme to its registered handler; any failure to
			// launch is reported as false.
			try
			{
				Process.Start(uri);
			}
			catch
			{
				return false;
			}

			return true;
		}

		private List<LcGrUriDesc> GetIdsFromAggDef(LcGrAggregateDef agg_def)
        {
			List<LcGrUriDesc> ids_list = new List<LcGrUriDesc>();
			for (int idx = 0; idx < agg_def.GetNumSubModels(); ++idx)
			{
				LcGrUriDesc sub_ids = new LcGrUriDesc();
				// Sub-models whose IDs cannot be read are left out of the loaded-item lists.
				if (agg_def.GetIdsForSubModel(idx, sub_ids))
				{
					ids_list.Add(sub_ids);
				}
			}
            return ids_list;
        }

		#region  Retrieval of Thumbnails

		/// <summary>
		/// Check to see if loading cached thumbnails is completed or not
		/// </summary>
		/// <returns>True when completed, false otherwise.</returns>
		public bool LoadCachedThumbnailsIsCompleted()
        {
            // True only after the one-shot load has fully completed, not merely started.
            return m_load_cached_thumbnails.RunStatus == GlueRestTask.TaskRunStatus.Completed;
        }

        /// <summary>
        /// Wait (an unlimited amount of time) for thumbnails to finish loading
        /// </summary>
        public void LoadCachedThumbnailsWait()
        {
            m_load_cached_thumbnails.Wait();
        }

		/// <summary>
		/// Find a project (if there is one) which doesn't have a thumbnail yet.
		/// If all the projects have thumbnails, will either return null or something else
        /// that doesn't have a thumbnail (e.g. a model).  If all possible things have
        /// thumbnails, return null.
		/// </summary>
		/// <returns>A project with no thumbnail if available, null otherwise.</returns>
		public LcGrProjectDesc FindProjectWithoutThumbnail(LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);
            // Any project whose ID is not a key in the thumbnail map qualifies; the first in list
            // order is returned.
            return FindProject(
                (x) => !(
                    m_thumbnail_manager.Thumbnails.ContainsKey(x.Id)
                ), 
                data_lock);
        }

        /// <summary>
        /// Find a file (either merged model or glue model version) which doesn't have a
        /// thumbnail yet.
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="data_lock"></param>
        /// <returns></returns>
        public LcGrFileDesc FindFileWithoutThumbnail(Guid project_id, LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);

            // prefer to upload merged models
            LcGrFileDesc found = FindMergedModel(
                (x) => x.VersionId != Guid.Empty && !(
                    m_thumbnail_manager.Thumbnails.ContainsKey(x.VersionId)
                ),
                project_id, data_lock);
            if (found != null)
            {
                return found;
            }

            // look for models if no merged models without thumbnail are available
            return FindModel(
                (x) => x.VersionId != Guid.Empty && !(
                    m_thumbnail_manager.Thumbnails.ContainsKey(x.VersionId)
                ),
                project_id, data_lock);
        }

        /// <summary>
        /// Calculate where a thumbnail should be located for the given ID (resource or version ID in practice,
        /// i.e. for either a project or a glue model or merged model version).  Does not check that a thumbnail
        /// has actually been retrieved for this ID - use GetProjectThumbnail() or GetModelThumbnail() for that.
        /// </summary>
        /// <param name="id">the object ID</param>
        /// <returns>the path to the thumbnail</returns>
        public string CalculateThumbnailPath(Guid id)
        {
            return m_thumbnail_manager.CalculateThumbnailPath(id);
        }

        /// <summary>
        /// Add a thumbnail and store it at the given location
        /// </summary>
        /// <param name="data_lock">the lock</param>
        /// <param name="id">the ID of a project or a glue model or merged model version</param>
        /// <param name="location">the path to the thumbnail</param>
        public void AddThumbnail(LcGrDataLock data_lock, Guid id, string location)
        {
            ValidateLock(data_lock);

            m_thumbnail_manager.AddThumbnail(id, location);
            // The cache is pruned only after the initial load finishes, so files still being
            // loaded are not removed.
            if (LoadCachedThumbnailsIsCompleted())
            {
                m_thumbnail_manager.CleanCache();
            }

            // A thumbnail change record is logged even if the same ID was added before.
            AddChange(LcGrChangeDescDataType.Thumbnail, LcGrChangeDescChangeType.Add, id, Guid.Empty, Guid.Empty, data_lock);
        }

        /// <summary>
        /// Either get a thumbnail if we already have it or, if not, arrange for it to be
        /// retrieved.
        /// </summary>
        /// <param name="data_lock">the lock</param>
        /// <param name="account_id">the account used to retrieve</param>
        /// <param name="project_id">the project ID</param>
        /// <returns>the path to a thumbnail on the local file system, or null if the thumbnail does not exist</returns>
        public string GetProjectThumbnailPath(LcGrDataLock data_lock, string account_id, Guid project_id)
        {
            ValidateLock(data_lock);
            // Lookups wait for the initial cache load, so a thumbnail on disk is not reported as
            // missing during start-up.
            LoadCachedThumbnailsWait();
            LcGrUriDesc ids = new LcGrUriDesc(account_id, project_id, Guid.Empty, Guid.Empty, LcGrUriDescUriType.Project);
            string result = m_thumbnail_manager.GetThumbnailPath(project_id);
            if (result == null)
            {
                // A missing thumbnail is queued with priority; an existing one still gets a
                // refresh request so it can be updated.
                m_retrieve_thumbnails.AddPriorityRequest(ids);
            }
			else
			{
				m_retrieve_thumbnails.AddRefreshRequest(ids);
			}
			return result;
        }

        /// <summary>
        /// Either get a thumbnail if we already have it or, if not, arrange for it to be
        /// retrieved.
        /// </summary>
        /// <param name="data_lock">the lock</param>
        /// <param name="account_id">the account used to perform retrieval</param>
        /// <param name="model_id">the resource ID of the model</param>
        /// <param name="version_id">the version ID of the model - if this is Guid.Empty, then it will be replaced with the current version ID, but you won't know this until the thumbnail has been retrieved</param>
        /// <returns>the path to a thumbnail on the local file system, or null if the thumbnail does not exist</returns>
        public string GetFileThumbnailPath(LcGrDataLock data_lock, string account_id, Guid model_id, Guid version_id)
        {
            ValidateLock(data_lock);
            LoadCachedThumbnailsWait();
            // The project ID is left empty here; only account, model and version are known to the
            // request.
            LcGrUriDesc ids = new LcGrUriDesc(account_id, Guid.Empty, model_id, version_id, LcGrUriDescUriType.Model);
            // Lookup is by version ID; with Guid.Empty this looks up the empty key, which the
            // retrieved thumbnail may not be stored under.
            string result = m_thumbnail_manager.GetThumbnailPath(version_id);
            if (result == null)
            {
                m_retrieve_thumbnails.AddPriorityRequest(ids);
            }
            return result;
        }
        #endregion

        private void ReconcileModelFolder(glue_folder_node folder_node,
                                            Dictionary<Guid, List<LcGrFileDesc>> master_collection,
                                            Dictionary<Guid, LcGrFileDesc> versions_store,
                                            LcGrChangeDescDataType data_type,
                                            LcGrDataLock data_lock, string account_id, Guid project_id,
                                            Guid root_id, HashSet<Guid> duplicate_check)
        {
            ValidateLock(data_lock);

            // The folder that equals the root is keyed as Guid.Empty, matching GetFolderListing
            // calls that pass Guid.Empty for the root.
            Guid parent_guid = Guid.Parse(folder_node.object_id);
            Guid fixed_parent_guid = (parent_guid == root_id) ? Guid.Empty : parent_guid;
            List<LcGrFileDesc> existing;
            // Every folder visited gets a list, even an empty one, so later listings of it do not
            // throw.
            if (!master_collection.TryGetValue(fixed_parent_guid, out existing))
            {
                existing = new List<LcGrFileDesc>();
                master_collection.Add(fixed_parent_guid, existing);
            }
            // at this point, existing refer to the list of files held in this folder now
            if ((folder_node.folder_contents == null) && (existing.Count == 0))
            {
                // nothing returned and nothing in our list now - no work to do
                return;
            }

            // all the IDs that are present in the folder_node
            HashSet<Guid> incoming_ids = new HashSet<Guid>();

            // reconcile all the ids in this folder node
            if (folder_node.folder_contents != null)
            {
                foreach (glue_folder_node file in folder_node.folder_contents)
                {
                    Guid this_id = Guid.Parse(file.object_id);
                    // IDs are recorded before the type filter, so a skipped entry of the other
                    // kind is not treated as deleted.
                    incoming_ids.Add(this_id);

                    // duplicate_check is only added to here; it collects every ID seen across the
                    // whole tree.
                    duplicate_check.Add(this_id);

                    LcGrFileDescFileType file_type = FileTypeFromNode(file);
                    // Models and merged models can sit in the same server folders; each tree keeps
                    // only its own kind, plus folders.
                    if (data_type == LcGrChangeDescDataType.Model && file_type == LcGrFileDescFileType.MergedModel)
                    {
                        continue;
                    }
                    if (data_type == LcGrChangeDescDataType.MergedModel && file_type == LcGrFileDescFileType.Model)
                    {
                        continue;
                    }
                    LcGrFileDesc incoming = MakeFileForNode(file, account_id, project_id, fixed_parent_guid);
                    
                    TreeUpdateOneFile(existing, incoming, data_lock, data_type);
                    // Folders are also stored by their version ID; a node with no version ID is
                    // stored under Guid.Empty, replacing the previous such entry.
                    if (versions_store != null)
                    {
                        versions_store[incoming.VersionId] = incoming;
                    }

                    if (incoming.Type == LcGrFileDescFileType.Folder)
                    {
                        // Subfolders are reconciled depth-first with the same root and duplicate
                        // set.
                        ReconcileModelFolder(file, master_collection, versions_store, data_type, data_lock, account_id, project_id, root_id, duplicate_check);
                    }
                }
            }

            // reconcile any IDs that were removed from this folder node
            for (int i = existing.Count - 1; i >= 0; --i)
            {
                Guid this_id = existing[i].Id;
                if (!incoming_ids.Contains(this_id))
                {
                    // ID removed from this folder node
                    existing.RemoveAt(i);
                    AddChange(data_type, LcGrChangeDescChangeType.Delete, this_id, project_id, fixed_parent_guid, data_lock);
                    // Removing the ID as a key drops the listing of a removed folder; for a plain
                    // file no such key exists and nothing happens.
                    master_collection.Remove(this_id);
                }
            }
        }
        private void TreeUpdateOneFile(List<LcGrFileDesc> list, LcGrFileDesc new_file, LcGrDataLock data_lock, LcGrChangeDescDataType data_type)
        {
            // check to see if this ID is already in this folder node or not
            int idx = list.FindIndex(x => x.Id == new_file.Id);
            // A file not in this folder is an addition, which also covers a file moved here from
            // another folder.
            if (idx == -1)
            {
                // not there - this is an addition (new or move to here)
                list.Add(new_file);

                AddChange(data_type, LcGrChangeDescChangeType.Add, new_file.Id, new_file.ProjectId, new_file.ParentId, data_lock);
            }
            else
            {
                // already there - maybe we need to update the properties of this entry
                if (!(list[idx].ValueEquals(new_file)))
                {
                    list[idx] = new_file;
                    AddChange(data_type, LcGrChangeDescChangeType.Edit, new_file.Id, new_file.ProjectId, new_file.ParentId, data_lock);
                }
            }
        }

        private void AddModelToAggregate(LcGrAggregateDef agg_def, RestModelInstance model, LcGrFileDesc model_desc)
        {
            Guid version_id = model.VersionId.Value;
            // A new random instance ID is used when the server gives none, so each load of such a
            // definition gives different instance IDs.
            Guid instance_id = Guid.NewGuid();
            if (model.InstanceId.HasValue)
            {
                instance_id = model.InstanceId.Value;
            }

            // Defaults are identity: zero translation, unit scale and no rotation.
            double[] translation = { 0.0, 0.0, 0.0 }, scale = { 1.0, 1.0, 1.0 }, scale_orientation = { 0.0, 0.0, 0.0 }, rotation = { 0.0, 0.0, 0.0 };
            LcGrAggregateDefNullableReverses flip = LcGrAggregateDefNullableReverses.REVERSES_NULL;

            if (model.Transform != null)
            {
                if (model.Transform.Reverses.HasValue)
                {
                    // An absent Reverses value stays None, distinct from an explicit false.
                    flip = model.Transform.Reverses.Value ? LcGrAggregateDefNullableReverses.REVERSES_TRUE : LcGrAggregateDefNullableReverses.REVERSES_FALSE;
                }

                if (model.Transform.Translation != null)
                {
                    translation[0] = model.Transform.Translation.X;
                    translation[1] = model.Transform.Translation.Y;
                    translation[2] = model.Transform.Translation.Z;
                }

                if (model.Transform.Scale != null)
                {
                    scale[0] = model.Transform.Scale.X;
                    scale[1] = model.Transform.Scale.Y;
                    scale[2] = model.Transform.Scale.Z;
                }

                if (model.Transform.ScaleOrientation != null)
                {
                    scale_orientation[0] = model.Transform.ScaleOrientation.X;
                    scale_orientation[1] = model.Transform.ScaleOrientation.Y;
                    scale_orientation[2] = model.Transform.ScaleOrientation.Z;
                }

                if (model.Transform.Rotation != null)
                {
                    rotation[0] = model.Transform.Rotation.X;
                    rotation[1] = model.Transform.Rotation.Y;
                    rotation[2] = model.Transform.Rotation.Z;
                }
            }

            if (model.UnitsOverride.HasValue)
            {
                Units units_override = Units.Meters;

                // Meters is the fallback when the override code is not recognised.
                LcGrInterface.GlueUnitsToUnits((int)model.UnitsOverride.Value, ref units_override);
                // The four AddModel forms cover every mix of units override present or not and
                // transform present or not.
                if (model.Transform != null)
                {
                    agg_def.AddModel(
                        instance_id, model_desc.Id, version_id,
                        translation[0], translation[1], translation[2],
                        scale[0], scale[1], scale[2],
                        scale_orientation[0], scale_orientation[1], scale_orientation[2],
                        rotation[0], rotation[1], rotation[2],
                        flip,
                        units_override, model_desc.Name
                        );
                }
                else
                {
                    agg_def.AddModel(
                        instance_id, model_desc.Id, version_id,
                        units_override, model_desc.Name
                        );
                }
            }
            // already have units_override or default units so can discard HintUnits
            else if (model.Transform != null)
            {
                agg_def.AddModel(
                    instance_id, model_desc.Id, version_id,
                    translation[0], translation[1], translation[2],
                    scale[0], scale[1], scale[2],
                    scale_orientation[0], scale_orientation[1], scale_orientation[2],
                    rotation[0], rotation[1], rotation[2],
                    flip,
                    model_desc.Name
                    );
            }
            else
            {
                agg_def.AddModel(
                    instance_id, model_desc.Id, version_id,
                    model_desc.Name
                    );
            }
        }
        private RestMergedModel UnparseAggregate(LcGrAggregateDef agg_def)
        {
			RestMergedModel ret = new RestMergedModel();

			// Empty IDs are left unset, which is the case for a new merged model.
			if (agg_def.Ids.ResourceId != Guid.Empty)
			{
				ret.MergedModelId = agg_def.Ids.ResourceId;
			}
			if (agg_def.Ids.VersionId != Guid.Empty)
			{
				ret.MergedVersionId = agg_def.Ids.VersionId;
			}

            if (agg_def.HasWorldFront())
            {
                ret.WorldFrontDirection = new Direction3D();
                ret.WorldFrontDirection.X = agg_def.GetWorldFront().X;
                ret.WorldFrontDirection.Y = agg_def.GetWorldFront().Y;
                ret.WorldFrontDirection.Z = agg_def.GetWorldFront().Z;
            }

            if (agg_def.HasWorldUp())
            {
                ret.WorldUpDirection = new Direction3D();
                ret.WorldUpDirection.X = agg_def.GetWorldUp().X;
                ret.WorldUpDirection.Y = agg_def.GetWorldUp().Y;
                ret.WorldUpDirection.Z = agg_def.GetWorldUp().Z;
            }

            if (agg_def.HasWorldNorth())
            {
                ret.WorldNorthDirection = new Direction3D();
                ret.WorldNorthDirection.X = agg_def.GetWorldNorth().X;
                ret.WorldNorthDirection.Y = agg_def.GetWorldNorth().Y;
                ret.WorldNorthDirection.Z = agg_def.GetWorldNorth().Z;
            }

            if (agg_def.HasWorldUnits())
            {
                // 8193 is the starting value kept if UnitsToGlueUnits does not set a code.
                int units = 8193;
                LcGrInterface.UnitsToGlueUnits(agg_def.GetWorldUnits(), ref units);
                ret.WorldUnits = (UnitType)units;
            }

            ret.Models = new List<RestModelInstance>();
            for (int idx = 0; idx < agg_def.GetNumSubModels(); ++idx)
            {
                AddModelToRestMergedModel(agg_def, idx, ret);
            }

            return ret;
        }
        private void AddModelToRestMergedModel(LcGrAggregateDef agg_def, int idx, RestMergedModel rmm)
        {
            RestModelInstance rpi = new RestModelInstance();
            Autodesk.Pelvotor.Api.Transform3D transform = new Autodesk.Pelvotor.Api.Transform3D();
            bool hint_units_exist = false;

            // The transform block is sent only when the sub-model has a transform; otherwise
            // Transform stays null.
            if (agg_def.GetSubModelTransform(idx, transform, ref hint_units_exist))
            {
                rpi.Transform = new Autodesk.Bim360.Entities.Viewer.V1.Transform3D();
                rpi.Transform.Rotation = new Autodesk.Bim360.Entities.Viewer.Rotation3D();
                rpi.Transform.Scale = new Autodesk.Bim360.Entities.Viewer.Scale3D();
                rpi.Transform.ScaleOrientation = new Autodesk.Bim360.Entities.Viewer.Rotation3D();
                rpi.Transform.Translation = new Autodesk.Bim360.Entities.Viewer.Translation3D();

                // the internal representation uses multiplicative transforms, whereas the Glue interface only supports linear transforms
                // so we need to break them down before passing them on
                var apply_these = transform.Factor();

                var angles = apply_these.Rotation.ToEulerAngles();
                // Rotation angles from ToEulerAngles are converted to degrees here.
                rpi.Transform.Rotation.X = RadToDeg(angles.X);
                rpi.Transform.Rotation.Y = RadToDeg(angles.Y);
                rpi.Transform.Rotation.Z = RadToDeg(angles.Z);
                rpi.Transform.Translation.X = apply_these.Translation.X;
                rpi.Transform.Translation.Y = apply_these.Translation.Y;
                rpi.Transform.Translation.Z = apply_these.Translation.Z;
                rpi.Transform.Scale.X = apply_these.Scale.X;
                rpi.Transform.Scale.Y = apply_these.Scale.Y;
                rpi.Transform.Scale.Z = apply_these.Scale.Z;
                angles = apply_these.ScaleOrientation.ToEulerAngles();
                // The scale-orientation angles are copied as returned by ToEulerAngles, with no
                // conversion.
                rpi.Transform.ScaleOrientation.X = angles.X;
                rpi.Transform.ScaleOrientation.Y = angles.Y;
                rpi.Transform.ScaleOrientation.Z = angles.Z;
            }

            rpi.InstanceId = agg_def.GetModelRefId(idx);

            Units units = Units.Meters;
            // A units override is sent only when the sub-model has one; hint units are always
            // sent.
            if (agg_def.GetSubModelUnits(idx, ref units))
            {
                int glue_units = 8193;
                LcGrInterface.UnitsToGlueUnits(units, ref glue_units);
                rpi.UnitsOverride = (UnitType)glue_units;
            }
            int hint_units = 8193;
            LcGrInterface.UnitsToGlueUnits(agg_def.GetSubModelHintUnits(idx), ref hint_units);
            rpi.HintUnits = (UnitType)hint_units;

            rpi.ModelId = agg_def.GetSubModelId(idx);
            rpi.VersionId = agg_def.GetSubModelVersionId(idx);

            rmm.Models.Add(rpi);
        }

        /// <summary>
        /// Add a change record retrospectively, ensuring that a new change number is assigned.
        /// Used for change to accounts, projects and thumbnails changes, as well
        /// as unit test purposes.
        /// </summary>
        /// <param name="data_type">the type of the data that has changed</param>
        /// <param name="change_type">the type of change</param>
        /// <param name="id">the ID of the account, project or thumbnail that has changed</param>
        /// <param name="project_id">the associated project ID, or Guid.Empty if none</param>
        /// <param name="folder">the associated folder ID, or Guid.Empty if none</param>
        /// <returns>the new change description</returns>
        protected LcGrChangeDesc AddChange(
            LcGrChangeDescDataType data_type,
            LcGrChangeDescChangeType change_type,
            Guid id,
            Guid project_id,
            Guid folder,
            LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);

            // The number is raised before use, so the first change gets 0 and numbers are never
            // reused while the instance lives.
            ++m_latest_change_number;
            // LcGrChangeDesc takes the folder before the project ID, the reverse of this method's
            // parameter order.
            LcGrChangeDesc desc = new LcGrChangeDesc(data_type, change_type, id, folder, project_id, m_latest_change_number);
            m_changes.Add(desc);
            return desc;
        }

        /// <summary>
        /// Add a change record retrospectively, ensuring that a new change number is assigned.
        /// Used for change to accounts, projects and thumbnails changes, as well
        /// as unit test purposes.
        /// </summary>
        /// <param name="change_type">the type of the data that has changed</param>
        /// <param name="data_type">the type of change</param>
        /// <param name="id">the ID of the account, project or thumbnail that has changed</param>
        /// <param name="project_id">the associated project ID, or Guid.Empty if none</param>
        /// <param name="folder">the associated folder ID, or Guid.Empty if none</param>
        /// <returns>the new change description</returns>
        protected LcGrChangeDesc AddChange(
            LcGrChangeDescDataType change_type,
            LcGrChangeDescChangeType data_type,
            string id,
            Guid project_id,
            Guid folder,
            LcGrDataLock data_lock)
        {
            ValidateLock(data_lock);

            // Same numbering rule as the Guid overload; this one carries string IDs such as
            // account IDs.
            ++m_latest_change_number;
            LcGrChangeDesc desc = new LcGrChangeDesc(change_type, data_type, id, folder, project_id, m_latest_change_number);
            m_changes.Add(desc);
            return desc;
        }

        private static Units TextToUnits(string text)
        {
            Units units;
            // Any text that is not an exact Units name falls back to meters.
            if (Enum.TryParse<Units>(text, out units))
            {
                return units;
            }
            return Units.Meters;
        }

        #region Implementation utilities

        private List<LcGrFileDesc> GetFolderListing(Dictionary<Guid, List<LcGrFileDesc>> master_collection, Guid root_guid, Guid wanted_guid, LcGrDataLock data_lock)
		{
            ValidateLock(data_lock);
            // An unknown root or an empty collection gives null, which callers read as nothing
            // retrieved yet.
            if (root_guid == Guid.Empty || master_collection.Count == 0)
            {
                return null;
            }

            // Once any folder is known, an unknown folder ID throws KeyNotFoundException instead
            // of returning null.
            return master_collection[wanted_guid];
        }

        /// <summary>
        /// Get the client version reported to the server.
        /// </summary>
        /// <returns>major and minor runtime version</returns>
        private string GetClientVersion()
        {
            // Only major and minor are sent, e.g. major 17 and minor 2 give "17.2".
            return Autodesk.Pelvotor.Api.Application.Version.RuntimeMajor + "." + Autodesk.Pelvotor.Api.Application.Version.RuntimeMinor;
        }

		private GlueEnvironment GetGlueRestServerType()
		{
            // Staging and Unicorn select fixed environments; Legacy selects production by region,
            // and Legacy without US or EMEA throws.
            switch (ServerType)
            {
                case LcGrInterfaceServerType.Development:
					return GlueEnvironment.DEV;

                case LcGrInterfaceServerType.Staging:
					return GlueEnvironment.STAGING;
                    
                case LcGrInterfaceServerType.Production: // REST API by default uses PROD/US
                    if (ServerGeo == LcGrInterfaceServerGeo.UnitedStates)
                    {
                        return GlueEnvironment.PRODUCTION;
                    }
                    else if (ServerGeo == LcGrInterfaceServerGeo.Europe)
                    {
                        return GlueEnvironment.PRODUCTION_EMEA;
                    }
                    throw new System.InvalidOperationException("Unsupported server region");

                default:
					throw new System.InvalidOperationException("Unsupported server type");
            }
        }
		private Autodesk.Bim360.Glue.Rest.Client.GlueEnvironment GetGlueRestServerTypeV3()
		{
			// The same mapping as GetGlueRestServerType, but to the V3 client's environment type.
			switch (ServerType)
			{
				case LcGrInterfaceServerType.Development:
					return Autodesk.Bim360.Glue.Rest.Client.GlueEnvironment.DEV;

				case LcGrInterfaceServerType.Staging:
					return Autodesk.Bim360.Glue.Rest.Client.GlueEnvironment.STAGING;

				case LcGrInterfaceServerType.Production: // REST API by default uses PROD/US
					if (ServerGeo == LcGrInterfaceServerGeo.UnitedStates)
					{
						return Autodesk.Bim360.Glue.Rest.Client.GlueEnvironment.PRODUCTION;
					}
					else if (ServerGeo == LcGrInterfaceServerGeo.Europe)
					{
						return Autodesk.Bim360.Glue.Rest.Client.GlueEnvironment.PRODUCTION_EMEA;
					}
					throw new System.InvalidOperationException("Unsupported server region");

				default:
					throw new System.InvalidOperationException("Unsupported server type");
			}
		}

		private string RestApiDevKey
		{
			get
			{
				// Each environment has its own key; an unknown environment uses the production
				// one.
				switch(GetGlueRestServerType())
				{
					case GlueEnvironment.UNICORN: return "";
					case GlueEnvironment.DEV: return DecodeString("<DEV_API_KEY_BASE64>");
					case GlueEnvironment.CUSTOMER_PREVIEW: return DecodeString("<DEV_API_KEY_BASE64>");
					case GlueEnvironment.STAGING: return DecodeString("<STAGING_API_KEY_BASE64>");
					case GlueEnvironment.PRODUCTION: // deliberate fall through
					case GlueEnvironment.PRODUCTION_EMEA:
						return DecodeString("<PRODUCTION_API_KEY_BASE64>");
					default: return DecodeString("<PRODUCTION_API_KEY_BASE64>");
				}
			}
		}
		/// <summary>
		/// Decodes base64 encoded strings
		/// </summary>
		/// <param name="aString">Encoded string input</param>
		/// <returns>Decoded output, or empty string on failure</returns>
		private string DecodeString(string aString)
        {
            // Any malformed input gives an empty string instead of an exception.
            try
            {
                var base64EncodedBytes = System.Convert.FromBase64String(aString);
                return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
            }
            catch
            {
                return "";
            }
        }

        private static LcGrAccountDesc MakeAccountDesc(string id, string account_name, string user_type, Guid guid)
        {
            // Server fields arrive URL-encoded and are decoded before storing.
            return new LcGrAccountDesc(WebUtility.UrlDecode(id), WebUtility.UrlDecode(account_name), WebUtility.UrlDecode(user_type), guid);
        }

        private static LcGrProjectDesc MakeProjectDesc(Guid id, string name, string account_id)
        {
            return new LcGrProjectDesc(id, WebUtility.UrlDecode(name), WebUtility.UrlDecode(account_id));
        }

        private LcGrFileDescFileType FileTypeFromNode(glue_folder_node node)
        {
            // Only "MODEL" nodes are files; is_merged_model 0 means a plain model and any other
            // value a merged model.
            if (node.type == "MODEL")
            {
                if (node.is_merged_model == 0)
                {
                    return LcGrFileDescFileType.Model;
                }
                return LcGrFileDescFileType.MergedModel;
            }
            else if (node.type != "FOLDER")
            {
                LcUError.LogWideString("unknown glue_folder_node type: " + node.type);
            }
            return LcGrFileDescFileType.Folder;
        }

        private LcGrFileDescFileType FileTypeFromFileInfo(model_info_response_v2 file_info)
        {
            if (file_info.is_merged_model == 0)
            {
                return LcGrFileDescFileType.Model;
            }
            return LcGrFileDescFileType.MergedModel;
        }

        private LcGrFileDescParseStatus ParseStatusFromInt(int parse_status)
        {
            // Server codes: 0 running, 1 succeeded, 2 and 3 failed; anything else is logged and
            // reported as error.
            switch (parse_status)
            {
                case 0:
                    return LcGrFileDescParseStatus.ParseStatusIncomplete;
                case 1:
                    return LcGrFileDescParseStatus.ParseStatusSuccess;
                case 2:
                case 3:
                    return LcGrFileDescParseStatus.ParseStatusFailed;
                default:
                    LcUError.LogWideString("unknown glue_folder_node parse status: " + parse_status.ToString());
                    return LcGrFileDescParseStatus.ParseStatusError;
            }
        }
        private LcGrFileDescParseStatus ParseStatusFromNode(glue_folder_node node)
        {
            return ParseStatusFromInt(node.file_parsed_status);
        }

        private DateTime ParseDateTime(string text)
        {
            // Times without a zone are read as UTC, and stray whitespace anywhere is accepted.
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeUniversal);
        }

        private LcGrFileDesc MakeFileForNode(glue_folder_node node, string account_id, Guid project_id, Guid parent_id)
        {
            LcGrFileDescFileType file_type = FileTypeFromNode(node);
            LcGrFileDescParseStatus status = ParseStatusFromNode(node);
            // Warning: Can be empty if has no attachment
            Guid version_id = (node.version_id != null) ? Guid.Parse(node.version_id) : Guid.Empty;
            DateTime last_updated = ParseDateTime(node.modified_date);
            DateTime uploaded = ParseDateTime(node.created_date);
			string uploaded_by = node.created_by_first_name + " " + node.created_by_last_name;

			string name = WebUtility.UrlDecode(node.name);

			// The parent ID comes from the caller, already mapped to Guid.Empty for the root.
			return new LcGrFileDesc(Guid.Parse(node.object_id), name, file_type, account_id, project_id, status, parent_id, node.version, version_id, last_updated, uploaded, uploaded_by);
        }

        private LcGrFileDesc MakeFileForFileInfo(model_info_response_v2 model_info, string account_id, Guid project_id, Guid root_id)
        {
            LcGrFileDescFileType file_type = FileTypeFromFileInfo(model_info);
            LcGrFileDescParseStatus status = ParseStatusFromInt(model_info.file_parsed_status);
            Guid version_id = Guid.Parse(model_info.model_version_id);
            DateTime last_updated = ParseDateTime(model_info.modified_date);
            DateTime uploaded = ParseDateTime(model_info.created_date);
			string uploaded_by = model_info.created_by_first_name + " " + model_info.created_by_last_name;

			string name = WebUtility.UrlDecode(model_info.model_name);
            Guid parent_guid = Guid.Parse(model_info.parent_folder_id);
            // A parent equal to the tree root is stored as Guid.Empty, matching the keys
            // ReconcileModelFolder uses.
            Guid fixed_parent_guid = (parent_guid == root_id) ? Guid.Empty : parent_guid;

            return new LcGrFileDesc(Guid.Parse(model_info.model_id), name, file_type, account_id, project_id, status, fixed_parent_guid, model_info.model_version, version_id, last_updated, uploaded, uploaded_by);
        }

        public static string WithoutExtension(string filename)
        {
            // Only the last dot counts: "a.b.nwd" gives "a.b".
            int period_idx = filename.LastIndexOf('.');
            // A name with no dot, or one starting with its only dot like ".nwd", is returned
            // whole.
            if (period_idx <= 0)
            {
                return filename;
            }
            return filename.Substring(0, period_idx);
        }
        #endregion

        #endregion

        #region Callbacks into UI

        /// <summary>
        /// Plugin will install a callback here, that the LcGrInterface will
        /// use to bubble up callbacks into the main Pelvotor code as required.
        /// </summary>
        public IGlueRestUIProxy UICallbacks { get; set; }

        /// <summary>
        /// Ask the user for information about a new .nwd or .nwg file.
        /// </summary>
        /// <param name="display_name">the likely leafname of the file not including extension (returned via reference)</param>
		/// <param name="uri_type">if lcGrUriDescUriTypeGlueModel, only prompt for parameters for a new model</param>
		/// <param name="allow_project_change">if false, the user shouldn't be allowed to copy the data to a different project,
        /// but should be limited only to changing the name of the current resource</param>
		/// <param name="ids">fill in the IDs if that action was chosen</param>
		/// <returns>choice made by user</returns>
		public override LcGrInterfaceNewFilenameStatus AskUserForNewFilename(out string display_name, LcGrUriDescUriType uri_type, bool allow_project_change, LcGrUriDesc ids)
        {
            display_name = "";
            // With no UI attached, any prompt counts as a cancel.
            if (UICallbacks == null)
            {
                return LcGrInterfaceNewFilenameStatus.NewFilenameCancel;
            }
            // Models use the publish dialog and merged models the save dialog; other types are
            // cancelled.
            switch (uri_type)
            {
                case LcGrUriDescUriType.Model: return UICallbacks.GetFilePublishParameters(ids, out display_name);
                case LcGrUriDescUriType.MergedModel: return UICallbacks.GetFileSaveParameters(ids, out display_name);
                default: return LcGrInterfaceNewFilenameStatus.NewFilenameCancel;
            }
        }

		/// <summary>
        /// Ask the user for information about how to append the Glue file to the session.
        /// </summary>
		/// <returns>user input status</returns>
		public override LcGrInterfaceAppendStatus DoGlueAppend()
        {
            return UICallbacks.DoGlueAppend();
        }

        /// <summary>
        /// Inform the user that changes have been made to the live Glue Viewer Data.
        /// </summary>
        public override bool ConfirmGlueCompatibility(LcGrInterfaceCompatWarnReason reason)
        {
            // Only sessions that can be saved to the service need confirmation; everything else is
            // allowed.
            if (CanSaveToGlue(m_document.State) != LcGrInterfaceSavableStatus.CanSave)
            {
                // session is not a Glue one; not our concern
                return true;
            }
 
            if (UICallbacks == null)
		    {
                return true;
            }
            return UICallbacks.ConfirmGlueCompatibility(reason);
        }

        /// <summary>
        /// Inform the user about the need to give permission and nominate a region.
        /// </summary>
        public LcGrInterfaceServerGeo UserServerRegionChoice()
        {
            // Without a UI the current region is kept.
            if (UICallbacks == null)
            {
                return ServerGeo;
            }
            return UICallbacks.UserServerRegionChoice();
        }

        #endregion

        #region IApplicationBim360 Interface

        /// <summary>
        /// Return if any BIM 360 models are currently open. The answer will depend
        /// on what is being retrieved from the server also, so this action does
        /// implicitly require the GlueRestAPI instance to be present.
        /// </summary>
        public bool HasAnyBim360ModelOpen
        {
            get {
                // Takes the lock itself, so it can be called from code that holds no lock.
                using (DataLockHelper dl = new DataLockHelper(this))
                {
                    return HasAnyGlueModelOpen(dl.Lock);
                }
            }
        }

        /// <summary>
        /// Parse a bim360:// scheme URI into a resource information object.
        /// </summary>
        /// <param name="input">bim360:// URI</param>
        /// <returns>resource information object</returns>
        /// <exception cref="ArgumentNullException">if input is null</exception>
        /// <exception cref="FormatException">if input is not a valid bim360:// scheme URI</exception>
        public ResourceInfo ParseBim360Uri(string input)
		{
			if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            LcGrUriDesc desc = new LcGrUriDesc();
            string display_name;
            // The lock is held only for parsing; the result object is filled after release.
            using (new DataLockHelper(this))
            {
                // Only fully versioned existing resources are accepted; new-resource and
                // unversioned URIs raise FormatException.
                if (ParseUri(input, desc, out display_name) != LcGrInterfaceParseUriResult.ResourceVersion)
                {
                    throw new FormatException("Failed to parse BIM 360 uri");
                }
            }

            ResourceInfo ret = new ResourceInfo();
            ret.AccountId = desc.AccountId;
            ret.ProjectId = desc.ProjectId;
            ret.Id = desc.ResourceId;
            ret.VersionId = desc.VersionId;
            ret.DisplayName = display_name;
            if (desc.HasParentId)
            {
                ret.ParentId = desc.ParentId;
            }
            switch (desc.UriType)
            {
                case LcGrUriDescUriType.MergedModel: ret.Type = ResourceType.MergedModel;
                    break;
				case LcGrUriDescUriType.Model: ret.Type = ResourceType.Model;
					break;
				// Project URIs parse but have no resource type here, so they are rejected as well.
				case LcGrUriDescUriType.Project: // fallthrough
				default: throw new FormatException("Failed to parse BIM 360 uri");
            }
            return ret;
        }

		/// <summary>
		/// Parse a bim360:// scheme URI into a resource information object.
		/// </summary>
		/// <param name="input">bim360:// URI</param>
		/// <param name="resourceInfo">the resource information returned, or null if it could not be parsed</param>
		/// <returns>true if resource information could be returned, or false if it couldn't</returns>
		public bool TryParseBim360Uri(string input, out ResourceInfo resourceInfo)
        {
            // Only the two documented exceptions are turned into false; anything else still
            // propagates.
            try
            {
				resourceInfo = ParseBim360Uri(input);
			} catch (ArgumentNullException)
            {
                resourceInfo = null;
                return false;
            } catch(FormatException) {
                resourceInfo = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The accounts currently available, and the user auth tokens
        /// for each one.
        /// </summary>
        public Collection<AccountInfo> Accounts { get
            {
                Collection<AccountInfo> accounts = new Collection<AccountInfo>();
                using (DataLockHelper dl = new DataLockHelper(this))
                {
                    // A snapshot of the list is walked so the loop does not depend on the live
                    // list.
                    foreach (var desc in m_accounts.ToList())
                    {
                        Union2<string, Exception> o_auth_token = GetAuthToken(desc.Id, dl.Lock);

                        // Accounts with no token or a failed token are left out, so the collection
                        // lists only accounts with a usable token.
                        o_auth_token?.Match(
                            (auth_token) =>
                            {
                                AccountInfo account_info = new AccountInfo();
                                account_info.AccountId = desc.Id;
                                account_info.AccountGuid = desc.Guid;
                                account_info.Name = desc.Name;
                                account_info.UserType = desc.UserType;
                                account_info.AuthToken = auth_token;
                                accounts.Add(account_info);
                                return 0;
                            },
                            (e) => 0);
                    }
                }
                return accounts;
            }
        }

        /// <summary>
        /// Get a Glue REST API V2 object.
        /// </summary>
        /// <param name="accountInfo">the account information passback</param>
        /// <returns></returns>
        public object GetRestApi(AccountInfo accountInfo)
        {
            using (DataLockHelper dl = new DataLockHelper(this))
            {
                if (accountInfo != null)
                {
                    // Without account info an unauthenticated client is returned for the empty
                    // account ID.
                    return GetRestApi(dl.Lock, accountInfo.AccountId, true);
                }
                else
                {
                    return GetRestApi(dl.Lock, "", false);
                }
            }
        }

        /// <summary>
        /// Get a Glue REST API V3 object.
        /// </summary>
        /// <param name="accountInfo">the account information passback</param>
        /// <returns></returns>
        public object GetRestApiV3(AccountInfo accountInfo)
        {
            using (DataLockHelper dl = new DataLockHelper(this))
            {
                if (accountInfo != null)
                {
                    return GetRestApiV3(dl.Lock, accountInfo.AccountId, true);
                }
                else {
                    return GetRestApiV3(dl.Lock, "", false);
                }
            }
        }

        /// <summary>
        /// Return if the user is currently signed into BIM 360
        /// (delegates to IsLoggedIn()).
        /// </summary>
        public bool IsSignedIn
        {
			get
			{
				using (DataLockHelper dl = new DataLockHelper(this))
				{
					return IsLoggedIn(dl.Lock);
				}
			}
		}
		#endregion

		#region Utility classes

		class ProjectContents
        {
            /// <summary>
            /// Root folder GUIDs start empty and are set on the first reconciliation; while empty,
            /// listings report nothing.
            /// </summary>
            public Guid m_model_root_guid;
            public Guid m_merged_model_root_guid;
            /// <summary>
            /// Folder listings keyed by folder ID, with the root folder stored under Guid.Empty.
            /// </summary>
            public Dictionary<Guid, List<LcGrFileDesc>> m_models = new Dictionary<Guid, List<LcGrFileDesc>>();
            /// <summary>
            /// Every known version keyed by version ID, including versions that are no longer
            /// latest.
            /// </summary>
            public Dictionary<Guid, LcGrFileDesc> m_model_versions_store = new Dictionary<Guid, LcGrFileDesc>();
            public Dictionary<Guid, List<LcGrFileDesc>> m_merged_models = new Dictionary<Guid, List<LcGrFileDesc>>();
            public Dictionary<Guid, LcGrFileDesc> m_merged_model_versions_store = new Dictionary<Guid, LcGrFileDesc>();
		}

		#endregion

		public event EventHandler RefreshBeginning;
		public event EventHandler RefreshComplete;

		public override void OnRefreshBeginning()
		{
			if (RefreshBeginning != null)
				RefreshBeginning(Autodesk.Pelvotor.Api.Application.ActiveDocument, EventArgs.Empty);
		}

		public override void OnRefreshComplete()
		{
			if (RefreshComplete != null)
				RefreshComplete(Autodesk.Pelvotor.Api.Application.ActiveDocument, EventArgs.Empty);
		}

		/// <summary>
		/// Set by any change the UI should see and cleared only when GlueStatusChanged has been
		/// raised.
		/// </summary>
		private bool m_glue_status_changed;

        // member data
        private LcGrInterfaceLogInResult m_login_result = LcGrInterfaceLogInResult.LoggedOut;

        private string m_nwf_merge_file;
		private static GlueRestImpl m_instance;

        private object m_data_lock = new object();
        private LcGrDataLock m_current_lock_token;
        private int m_lock_count = 0;

        private ThumbnailManager m_thumbnail_manager;

        private TaskRetrieveAccounts m_retrieve_accounts;
        private TaskLogin m_login_task;
        private TaskRetrieveProjects m_retrieve_projects;
        private TaskRetrieveThumbnails m_retrieve_thumbnails;
        private GlueRestOneShotTask m_load_cached_thumbnails;
        private TaskCheckForUpdatedModels m_check_for_updated_models;

        /// <summary>
        /// Keyed by account ID; each value holds token, account GUID and user ID, or the exception
        /// from a failed fetch.
        /// </summary>
        private Dictionary<string, Union2<Tuple<string, Guid, string>, Exception>> m_auth_tokens = new Dictionary<string, Union2<Tuple<string, Guid, string>, Exception>>();
        private string m_loaded_account = null;
        private List<string> m_loaded_account_list = null;
        private Guid m_loaded_project = Guid.Empty;
        private List<Guid> m_loaded_project_list = null;
        private LcGrUriDesc m_loaded_file_ids = new LcGrUriDesc();
        private bool m_loaded_model_needs_refreshing = false;

        private Autodesk.Pelvotor.Api.Document m_document;

        private List<LcGrAccountDesc> m_accounts = new List<LcGrAccountDesc>();
        private List<LcGrProjectDesc> m_projects = new List<LcGrProjectDesc>();
        private Dictionary<Guid, ProjectContents> m_project_models = new Dictionary<Guid, ProjectContents>();
        private Dictionary<Guid, LcGrAggregateDef> m_aggregates = new Dictionary<Guid, LcGrAggregateDef>();
        private Dictionary<Guid, ulong> m_model_version_file_sizes = new Dictionary<Guid, ulong>();
        private List<LcGrChangeDesc> m_changes = new List<LcGrChangeDesc>();
        /// <summary>
        /// Starts at -1 so the first change is numbered 0.
        /// </summary>
        private int m_latest_change_number = -1;
        private List<LcGrErrorDesc> m_errors = new List<LcGrErrorDesc>();
        private List<LcGrUriDesc> m_loaded_model_ids_list = new List<LcGrUriDesc>();
        private Dictionary<Guid, GlueRestOnDemandTask> m_project_detail_tasks = new Dictionary<Guid, GlueRestOnDemandTask>();
        private Guid m_thumbnails_project;

        /// <summary>
        /// Set by FileResolving when login fails and consumed by the next FileInteractiveResolving
        /// for a BIM 360 URI.
        /// </summary>
        private bool m_file_resolving_cancelling;

        #endregion

        private void Application_FileInteractiveResolving(object sender, FileInteractiveResolvingEventArgs e)
        {
            // The flag is cleared after any BIM 360 file, so a cancel applies only to the next
            // interactive prompt.
            if (Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri(e.FileReference, out var _))
            {
                if (m_file_resolving_cancelling)
                {
                    e.Response = FileResolutionResponse.Cancel;
                    e.Handled = true;
                }

                m_file_resolving_cancelling = false;
            }
        }

        private void Application_FileResolving(object sender, FileResolvingEventArgs e)
        {
            if (Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri(e.FileReference, out var _))
            {
                // Files being resolved to open are left alone here.
                if (e.ResolveToOpen)
                {
                    return;
                }

                string file_uri_raw = e.FileReference;
                LcGrUriDesc merged_model_ids = new LcGrUriDesc();

                using (DataLockHelper dl = new DataLockHelper(this))
                {
                    // already logged in: nothing to do
                    if (GetLogInResult(dl.Lock) == LcGrInterfaceLogInResult.Success)
                    {
                        return;
                    }
                }

                // Only versioned existing-resource URIs trigger a login here.
                if (ParseUri(file_uri_raw, merged_model_ids, out string _display_name) != LcGrInterfaceParseUriResult.ResourceVersion)
                {
                    return;
                }

                try
                {
                    // Progress is hidden during the login dialog and always restored in finally,
                    // even if login throws.
                    Bridge.HideProgress();
                    LcGrInterfaceLogInResult login_result = OnDemandLogIn();
                    if (login_result != LcGrInterfaceLogInResult.Success)
                    {
                        // silently swallow login failure here: Don't want user to immediately get a file-not-found if they cancel
                        // interactive login - want regular resolution telling them
                        m_file_resolving_cancelling = true;
                    }
                }
                finally
                {
                    Bridge.ShowProgress();
                }
            }
        }

        #region Document Events
        public void SetDocument(Autodesk.Pelvotor.Api.Document doc)
        {
            // Handlers are removed from the old document first so one instance is never subscribed
            // twice.
            if (m_document != null)
            {
                m_document.Models.CollectionChanged -= this.KernelContentChanged;
                m_document.FileNameChanged -= this.KernelContentChanged;
                Autodesk.Pelvotor.Api.Application.FileResolving -= Application_FileResolving;
                Autodesk.Pelvotor.Api.Application.FileInteractiveResolving -= Application_FileInteractiveResolving;
            }

            m_document = doc;

            if (m_document != null)
            {
                m_document.Models.CollectionChanged += KernelContentChanged;
                m_document.FileNameChanged += KernelContentChanged;
                // Application-wide resolve events are tied to the document, so they are added and
                // removed with it.
                Autodesk.Pelvotor.Api.Application.FileResolving += Application_FileResolving;
                Autodesk.Pelvotor.Api.Application.FileInteractiveResolving += Application_FileInteractiveResolving;
            }
        }

        private void KernelContentChanged(object sender, EventArgs e)
        {
            using (DataLockHelper dl = new DataLockHelper(this))
            {
                // Loaded items are reconciled before the login check, so they stay current even
                // while signed out.
                ReconcileLoadedItems(m_document.State, dl.Lock);
                Guid project_id = GetLoadedProject(dl.Lock);
                GetLoadedAccount(out string account_id, dl.Lock);
                if (GetLogInResult(dl.Lock) != LcGrInterfaceLogInResult.Success)
                {
                    return;
                }

                // Preloading can be switched off by an option; it also needs a single loaded
                // project.
                if (!LcUOption.GetBoolean("general.bim360.flags.disable_kernel_triggered_preload") && project_id != Guid.Empty)
				{
					// An unknown project triggers a project list refresh; details are requested in
					// any case when an account is known.
					if (FindProject(project_id, dl.Lock) == null)
					{
                        TaskManager.Instance.RunOnDemandTask(this.RetrieveProjects);
                    }

					if (!string.IsNullOrEmpty(account_id))
					{
                        TaskManager.Instance.RunOnDemandTask(RetrieveProjectDetails(account_id, project_id));
                    }
                }
            }
        }
        #endregion
    }
}
