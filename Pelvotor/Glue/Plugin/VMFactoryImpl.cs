/*
 * Builds the view models for accounts, projects and the working project's model and merged-model
 * folder trees, and keeps them in step with change notifications from the interop layer. Each
 * Reset method rebuilds one collection under a data lock and records the latest change number.
 * Each *Changed handler skips notices whose serial number is at or below that mark, then applies
 * an Add, Reset, Delete or Edit. The two trees are held twice: as nested FolderVM entries and as a
 * flat id-to-view-model dictionary whose root sits under Guid.Empty. The Add, Remove and Edit
 * paths update both copies together, and changing the working project rebuilds both trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Roamer;
using System.Collections.ObjectModel;
using System.Collections;
using Pelvotor.Glue.Rest;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Public collections and root folders raise property-changed notifications after a rebuild;
    /// the *CollectionChanged events fire after incremental updates.
    /// </summary>
    public class VMFactoryImpl : BaseVM
    {
        /// <summary>
        /// Flat index of every folder and model in the models tree, including the root under
        /// Guid.Empty; replaced as a whole by ResetModels.
        /// </summary>
        private Dictionary<Guid, FileSystemItemVM> m_models_file_sys_items;
        /// <summary>
        /// Same kind of flat index for the merged-models tree, replaced by ResetMergedModels.
        /// </summary>
        private Dictionary<Guid, FileSystemItemVM> m_merged_models_file_sys_items;
        private Uri m_waiting_image_uri;
        private Guid m_working_project_id;
        /// <summary>
        /// Ids of projects to mark active; CacheActiveProjects replaces this list and may leave it
        /// null.
        /// </summary>
        private List<Guid> m_active_project_ids = new List<Guid>();
        /// <summary>
        /// Each synched-to value holds the change number read at the last reset of its collection,
        /// and -1 until then.
        /// </summary>
        private int m_accounts_synched_to = -1;
        private int m_projects_synched_to = -1;
        private int m_models_synched_to = -1;
        private int m_merged_models_synched_to = -1;

        /// <summary>
        /// Accounts are reset before projects, so Projects is still null at that point and
        /// UpdateProjectAccountName does nothing for them.
        /// </summary>
        public VMFactoryImpl(LcGrDataLock datalock)
            : base("VMFactoryImpl")
        {
            ResetAccounts(datalock);
            ResetProjects(datalock);
            // ResetProjects calls SetWorkingProjectId, which builds both trees only when the id
            // changes. If no project is active, the id stays Guid.Empty, that call does nothing,
            // and the trees are built here so that neither dictionary is left null.
            if (GetWorkingProjectId() == Guid.Empty)
            {
                ResetMergedModels(datalock);
                ResetModels(datalock);
            }
        }

        public Guid GetWorkingProjectId()
        {
            return m_working_project_id;
        }

		// Sets the active project.
        public void SetWorkingProjectId(Guid project_id)
        {
            // Setting the current id again does nothing, so no needless rebuild takes place. A new
            // id, including Guid.Empty, swaps the thumbnails project and rebuilds both trees under
            // one lock.
            if (project_id != m_working_project_id)
            {
                using (var lockHelper = new DataLockHelper(LcGrInterface.Instance))
                {
                    m_working_project_id = project_id;
                    GlueRestImpl.CSharpInstance.SetThumbnailsProject(lockHelper.Lock, m_working_project_id);
                    ResetMergedModels(lockHelper.Lock);
                    ResetModels(lockHelper.Lock);
                }

            }
        }

		/// <summary>
		/// Looks up the parent folder of a file description through its ParentId.
		/// </summary>
		public FolderVM FindFolder( LcGrFileDesc file_desc, Dictionary<Guid, FileSystemItemVM> file_system_items )
        {
            return FindFolder(file_desc.ParentId, file_system_items);
        }

        /// <summary>
        /// Returns null when the id is not in the dictionary or maps to a model rather than a
        /// folder.
        /// </summary>
        public FolderVM FindFolder(Guid folder_id, Dictionary<Guid, FileSystemItemVM> file_system_items)
        {
            file_system_items.TryGetValue(folder_id, out FileSystemItemVM folder);
            return folder as FolderVM;
        }

		// Finds the model with this id in the models tree.
        public ModelVM FindModelById(Guid id)
        {
            // The models dictionary also holds folders, so an id that names a folder gives null
            // through the as cast.
            if (m_models_file_sys_items.ContainsKey(id))
            {
                return m_models_file_sys_items[id] as ModelVM;
            }
            return null;
        }

        /// <summary>
        /// Returns null for unknown ids and for ids whose entry is not a MergedModelVM.
        /// </summary>
        public MergedModelVM FindMergedModelById(Guid id)
        {
            if (m_merged_models_file_sys_items.ContainsKey(id))
            {
                return m_merged_models_file_sys_items[id] as MergedModelVM;
            }
            return null;
        }

		/// <summary>
		/// For a non-folder whose id is already known, the old view model is taken out of its
		/// folder only if its version or parent differs; otherwise it is kept and returned. In the
		/// other cases the dictionary entry for the id ends up pointing at the new view model.
		/// </summary>
		private FileSystemItemVM AddFileSystemItemVM(LcGrFileDesc file_desc, FolderVM folder, Dictionary<Guid, FileSystemItemVM> file_system_items, LcGrDataLock datalock)
        {
            if (file_desc.Type != LcGrFileDescFileType.Folder)
            {
                if (file_system_items.ContainsKey(file_desc.Id))
                {
                    var item = (ModelVM)file_system_items[file_desc.Id];
                    if (item.VersionId != file_desc.VersionId || item.ParentFolder.Id != file_desc.ParentId)
                    {
                        file_system_items.Remove(file_desc.Id);
                        item.ParentFolder.Entries.Remove(item);
                    }
                    else
                    {
                        return item;
                    }
                }
            }

            // Folders always reach this point, as does any model that is new or has changed
            // version or parent. The new view model is stored under its id and appended to the
            // parent's entries, so the flat index and the tree stay in step.
            var file_sys_item = MakeFileSystemItemVM(file_desc, folder, datalock); 
            file_system_items[file_sys_item.Id] = file_sys_item;
            folder.Entries.Add(file_sys_item);

            return file_sys_item;
        }

        /// <summary>
        /// Removes an item and, for a folder, all its descendants from both the flat index and the
        /// tree. The find callback lets a model that was deleted and then re-added survive.
        /// </summary>
        private void RemoveFileSystemItemVM(Guid removedItemId, FolderVM parentFolder, Dictionary<Guid, FileSystemItemVM> file_system_items,
            Func<Guid, Guid, LcGrDataLock, LcGrFileDesc> find, LcGrDataLock datalock)
        {
            // An id that is not indexed is ignored.
            if (file_system_items.ContainsKey(removedItemId))
            {
                var folderVM = file_system_items[removedItemId] as FolderVM;
                if (folderVM != null)
                {
                    // The children are copied to an array first, because each recursive call
                    // removes that child from folderVM.Entries while the loop is still running.
                    var entries = new FileSystemItemVM[folderVM.Entries.Count];
                    folderVM.Entries.CopyTo(entries, 0);
                    foreach (var entry in entries)
                    {
                        RemoveFileSystemItemVM(entry.Id, folderVM, file_system_items, find, datalock);
                    }
                }

                // A model is kept when a fresh lookup in the working project still finds it with
                // the same version and parent. For example, a delete notice for a model that has
                // already been re-added at version V under folder F, while the view model shows V
                // under F, leaves it in place.
                if (folderVM == null)
                {
                    var modelVM = file_system_items[removedItemId] as ModelVM;
                    LcGrFileDesc fileDesc = find(removedItemId, GetWorkingProjectId(), datalock);
                    if (fileDesc != null && fileDesc.VersionId == modelVM.VersionId && fileDesc.ParentId == modelVM.ParentFolder.Id)
                    {
                        return; // removed but re-added
                    }
                }

                file_system_items.Remove(removedItemId);
                if (parentFolder != null)
                {
                    // The entry is matched by id rather than by reference.
                    parentFolder.Entries.Remove(parentFolder.Entries.FirstOrDefault(i => i.Id == removedItemId));
                }
            }
        }

        /// <summary>
        /// Returns null when either the parent folder or the description is missing. Otherwise it
        /// makes a FolderVM, ModelVM or MergedModelVM according to the description's type.
        /// </summary>
        private FileSystemItemVM MakeFileSystemItemVM(LcGrFileDesc file_desc, FolderVM folder, LcGrDataLock datalock)
        {
            if (folder == null || file_desc == null)
            {
                return null;
            }

            FileSystemItemVM file_sys_item = null;
            if (file_desc.Type == LcGrFileDescFileType.Folder)
            {
                file_sys_item = new FolderVM(file_desc, folder);
            }
            else
            {
                if (file_desc.Type == LcGrFileDescFileType.Model)
                {
                    file_sys_item = new ModelVM(file_desc, folder);
                }
                else if (file_desc.Type == LcGrFileDescFileType.MergedModel)
                {
                    file_sys_item = new MergedModelVM(file_desc, folder);
                }

                // Non-folder items are marked loaded when their id is among the loaded models, and
                // active when their id equals the loaded file.
                var loadedModels = GlueRestImpl.CSharpInstance.GetLoadedModels(datalock);
                if (loadedModels != null && loadedModels.Contains(file_sys_item.Id))
                {
                    (file_sys_item as ModelVM).IsLoaded = true;
                }

                var activeModel = GlueRestImpl.CSharpInstance.GetLoadedFile(datalock);
                if (activeModel != Guid.Empty && activeModel == file_sys_item.Id)
                {
                    (file_sys_item as ModelVM).IsActive = true;
                }
            }

            return file_sys_item;
        }

        /// <summary>
        /// Shared change handler for both trees. The find, reset and dictionary arguments pick
        /// which tree is changed, and all work is done under one data lock.
        /// </summary>
        private void FileSystemItemChanged(LcGrChangeDesc desc, Func<Guid, Guid, LcGrDataLock, LcGrFileDesc> find,
            Action<LcGrDataLock> reset, Dictionary<Guid, FileSystemItemVM> file_system_items)
        {
            using (var lockHelper = new DataLockHelper(GlueRestImpl.CSharpInstance))
            {
                if (desc.ChangeType == LcGrChangeDescChangeType.Add)
                {
                    // For an Add, the new item is looked up in the working project, and its parent
                    // is resolved through the flat index before it is attached.
                    LcGrFileDesc item_desc = find(desc.GuidId, GetWorkingProjectId(), lockHelper.Lock);
                    FolderVM folder = FindFolder(item_desc, file_system_items);
                    AddFileSystemItemVM(item_desc, folder, file_system_items, lockHelper.Lock); 
                }
                else if (desc.ChangeType == LcGrChangeDescChangeType.Reset)
                {
                    // Reset hands over to the tree's own rebuild method, which replaces the
                    // dictionary as a whole.
                    reset(lockHelper.Lock);
                }
                else if (desc.ChangeType == LcGrChangeDescChangeType.Delete)
                {
                    // For a Delete, the parent comes from the change notice itself, because the
                    // item may no longer be found.
                    FolderVM parentFolder = FindFolder(desc.ParentId, file_system_items);
                    RemoveFileSystemItemVM(desc.GuidId, parentFolder, file_system_items, find, lockHelper.Lock);
                }
                else if (desc.ChangeType == LcGrChangeDescChangeType.Edit)
                {
                    // For an Edit, the item is searched among the entries of the parent that the
                    // fresh description reports. If it is not there, nothing changes.
                    LcGrFileDesc item_desc = find(desc.GuidId, GetWorkingProjectId(), lockHelper.Lock);
                    FolderVM folder = FindFolder(item_desc, file_system_items);
                    FileSystemItemVM item = null;
                    if (folder != null)
                    {
                        item = folder.Entries.FirstOrDefault(p => p.Id == item_desc.Id); 
                    }

                    if (item is FolderVM)
                    {
                        // A folder's children hang off the old view model, so the tree is rebuilt.
                        reset(lockHelper.Lock);
                    }
                    else if (item != null)
                    {
                        // A model is replaced at the same index in its folder, so its position in
                        // the list is kept, and the index then points at the new view model.
                        var new_file_sys_item = MakeFileSystemItemVM(item_desc, folder, lockHelper.Lock);
                        file_system_items[item.Id] = new_file_sys_item;
                        folder.Entries[folder.Entries.IndexOf(item)] = new_file_sys_item;
                    }
                }
            }
        }

        /// <summary>
        /// Handles change notices for the models tree of the working project only.
        /// </summary>
        public void ModelsChanged(LcGrChangeDesc desc)
        {
            if (desc.SerialNumber <= m_models_synched_to) //mainly during startup
            {
                return; // previous changes already sent
            }
            if (desc.ProjectId != GetWorkingProjectId())
            {
                return; // only handle changes for working project
            }

			// Looks items up with LcGrInterface.Instance.FindModel and rebuilds with ResetModels.
			// The event is raised after any notice that gets past both checks.
			var interop = LcGrInterface.Instance;
			FileSystemItemChanged(desc, interop.FindModel, ResetModels, m_models_file_sys_items);
            ModelsCollectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Fills a folder depth-first through the given count and item callbacks. With no working
        /// project it adds nothing, so the tree is left with just its root.
        /// </summary>
        private void AddFolder(FolderVM folder, LcGrDataLock datalock, Dictionary<Guid, FileSystemItemVM> file_system_items,
            Func<Guid, LcGrDataLock, Guid, int> get_num_items, Func<int, Guid, LcGrDataLock, Guid, LcGrFileDesc> get_item)
        {
            if (GetWorkingProjectId() == Guid.Empty)
            {
                return; 
            }

            if (folder == null)
            {
                return;
            }
            Guid folder_id = folder.Id;
            // The item count is fetched again on each pass. For example, a root holding folder A,
            // which holds model m, adds A at i=0 and then recurses into A to add m before the loop
            // moves on.
            for (var i = 0; i < get_num_items(GetWorkingProjectId(), datalock, folder_id); ++i)
            {
                var file_desc = get_item(i, GetWorkingProjectId(), datalock, folder_id);
                var file_sys_item = AddFileSystemItemVM(file_desc, folder, file_system_items, datalock);
                if (file_desc.Type == LcGrFileDescFileType.Folder)
                {
                    // The recursion uses the view model returned by AddFileSystemItemVM, so
                    // children hang off the object that is stored in the index.
                    AddFolder(file_sys_item as FolderVM, datalock, file_system_items, get_num_items, get_item); // recursive
                }
            }
        }

		/// <summary>
		/// Rebuilds the whole models tree for the working project and records the change number
		/// that incremental updates then start from.
		/// </summary>
		public void ResetModels(LcGrDataLock datalock)
        {
            m_models_file_sys_items = new Dictionary<Guid, FileSystemItemVM>();
			// The root description uses Guid.Empty as its id, so later notices whose ParentId is
			// Guid.Empty resolve to this root.
			LcGrFileDesc root_folder_desc = new LcGrFileDesc(Guid.Empty,
                GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_Models_RootFolder"),
                LcGrFileDescFileType.Folder,
                "",
                Guid.Empty,
                LcGrFileDescParseStatus.ParseStatusSuccess,
                Guid.Empty,
                0,
                Guid.Empty,
                DateTime.Now,
                DateTime.Now,
                string.Empty);
            // An existing root is cleared and refilled rather than replaced, so anything already
            // holding ModelsRoot sees the new entries.
            if (ModelsRoot == null)
            {
                ModelsRoot = new FolderVM(root_folder_desc, null);
            }
            else
            {
                ModelsRoot.Entries.Clear();
            }

            var interop = GlueRestImpl.CSharpInstance;
            AddFolder(ModelsRoot, datalock, m_models_file_sys_items, interop.GetNumModelTreeItems, interop.GetModel);
            // The root is indexed only after the recursive fill, but this still lets later
            // FindFolder calls with Guid.Empty find it.
            m_models_file_sys_items[Guid.Empty] = ModelsRoot; // to help with nested calls above
			// Notices numbered at or below this value are treated as already covered by the
			// rebuild.
			m_models_synched_to = interop.GetLatestChangeNumber(datalock);

			OnPropertyChanged(() => this.ModelsRoot);
        }

		public FolderVM ModelsRoot { get; private set; }
		/// <summary>
		/// Evaluated afresh on each read, giving only models, sorted by name without regard to
		/// case.
		/// </summary>
		public IEnumerable<ModelVM> AllModels { get { return m_models_file_sys_items.Values.Where(x => x is ModelVM).OrderBy(x => x.Name, new CompareStringsInsensitive()).Cast<ModelVM>(); } }
		/// <summary>
		/// Folder list from the same index, including the root folder.
		/// </summary>
		public IEnumerable<FolderVM> AllModelFolders { get { return m_models_file_sys_items.Values.Where(x => x is FolderVM).OrderBy(x => x.Name, new CompareStringsInsensitive()).Cast<FolderVM>(); } }
        public event EventHandler ModelsCollectionChanged;

        //Merged CAD
        public void MergedModelsChanged(LcGrChangeDesc desc)
        {
            if (desc.SerialNumber <= m_merged_models_synched_to) //mainly during startup
            {
                return; // previous changes already sent
            }
            if (desc.ProjectId != GetWorkingProjectId())
            {
                return; // only handle changes for working project
            }

			// Merged models reuse the shared handler, with FindMergedModel, ResetMergedModels and
			// the merged index.
			var interop = LcGrInterface.Instance;
			FileSystemItemChanged(desc, interop.FindMergedModel, ResetMergedModels, m_merged_models_file_sys_items);
            MergedModelsCollectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Mirrors ResetModels for the merged-models tree, with its own root, index and change
        /// mark.
        /// </summary>
        public void ResetMergedModels(LcGrDataLock datalock)
        {
            m_merged_models_file_sys_items = new Dictionary<Guid, FileSystemItemVM>();
            LcGrFileDesc root_folder_desc = new LcGrFileDesc(Guid.Empty,
                GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_MergedModels_RootFolder"),
                LcGrFileDescFileType.Folder,
                "",
                Guid.Empty,
                LcGrFileDescParseStatus.ParseStatusSuccess,
                Guid.Empty,
                0,
                Guid.Empty,
                DateTime.Now,
                DateTime.Now,
                string.Empty);
            if (MergedModelsRoot == null)
            {
                MergedModelsRoot = new FolderVM(root_folder_desc, null);
            }
            else
            {
                MergedModelsRoot.Entries.Clear();
            }

            var interop = GlueRestImpl.CSharpInstance;
            // Fills the merged tree through the merged-model count and item callbacks.
            AddFolder(MergedModelsRoot, datalock, m_merged_models_file_sys_items, interop.GetNumMergedModelTreeItems, interop.GetMergedModel);
			m_merged_models_file_sys_items[Guid.Empty] = MergedModelsRoot; // to help with nested calls above
			m_merged_models_synched_to = interop.GetLatestChangeNumber(datalock);

			OnPropertyChanged(() => this.MergedModelsRoot);
        }

        public FolderVM MergedModelsRoot { get; private set; }
        /// <summary>
        /// Sorted merged models read from the merged index on each access.
        /// </summary>
        public IEnumerable<MergedModelVM> AllMergedModels { get { return m_merged_models_file_sys_items.Values.Where(x => x is MergedModelVM).OrderBy(x => x.Name, new CompareStringsInsensitive()).Cast<MergedModelVM>(); } }
        public IEnumerable<FolderVM> AllMergedModelFolders { get { return m_merged_models_file_sys_items.Values.Where(x => x is FolderVM).OrderBy(x => x.Name, new CompareStringsInsensitive()).Cast<FolderVM>(); } }
        public event EventHandler MergedModelsCollectionChanged;

		// Maintains the lits of projects in the module.
        public void ProjectsChanged(LcGrChangeDesc desc)
        {
			if (desc.SerialNumber <= m_projects_synched_to)
			{
				return;
			}
			var interop = GlueRestImpl.CSharpInstance;
			if (desc.ChangeType == LcGrChangeDescChangeType.Add)
			{
				using (var datalock = new DataLockHelper(interop))
				{
					// A new project is shown as active when its id is in the cached active list.
					var newProjectVM = new ProjectVM(interop.FindProject(desc.GuidId, datalock.Lock), datalock.Lock);
					Projects.Add(newProjectVM);
					if (m_active_project_ids != null && m_active_project_ids.Contains(newProjectVM.Id))
					{
						newProjectVM.IsActive = true;
					}
				}
			}
			else if (desc.ChangeType == LcGrChangeDescChangeType.Reset)
			{
				using (var datalock = new DataLockHelper(interop))
				{
					ResetProjects(datalock.Lock);
				}
			}
			else if (desc.ChangeType == LcGrChangeDescChangeType.Delete)
			{
				using (var datalock = new DataLockHelper(interop))
				{
					// A Delete for an unknown id finds nothing, and the removal then changes
					// nothing.
					var itemToRemove = Projects.FirstOrDefault(p => p.Id == desc.GuidId);
					Projects.Remove(itemToRemove);
				}
			}
			else if (desc.ChangeType == LcGrChangeDescChangeType.Edit)
			{
				ProjectVM freshProject;
				using (var datalock = new DataLockHelper(interop))
				{
					// For an Edit, a new view model is built and its active flag is restored from
					// the cached ids.
					freshProject = new ProjectVM(interop.FindProject(desc.GuidId, datalock.Lock), datalock.Lock);
					if (m_active_project_ids != null && m_active_project_ids.Contains(freshProject.Id))
					{
						freshProject.IsActive = true;
					}
				}

				var itemToUpdate = Projects.FirstOrDefault(p => p.Id == freshProject.Id);

				if (itemToUpdate != null)
				{
					// The old item's selection is carried over to its replacement, which takes the
					// same index.
					var temp = itemToUpdate.IsSelected;
					Projects[Projects.IndexOf(itemToUpdate)] = freshProject;
					freshProject.IsSelected = temp;
				}
			}
			// Raised after every notice that passes the serial check, whatever its change type.
			ProjectsCollectionChanged?.Invoke(this, new EventArgs());
		}
		
		/// <summary>
		/// Rebuilds the project list, marks active projects and picks the working project, which
		/// may trigger a rebuild of both trees.
		/// </summary>
		public void ResetProjects(LcGrDataLock datalock)
		{
			if (Projects == null)
			{
				Projects = new ObservableCollection<ProjectVM>();
			}
			else
			{
				Projects.Clear();
			}
			// Save the state of the set projects before we clear it
			CacheActiveProjects(datalock);
			var interop = GlueRestImpl.CSharpInstance;
			for (int i = 0; i < interop.GetNumProjects(datalock); ++i)
			{
				var item = new ProjectVM(interop.GetProject(i, datalock), datalock);
				Projects.Add(item);
				if (m_active_project_ids != null && m_active_project_ids.Contains(item.Id))
				{
					item.IsActive = true;
				}
			}

			// Update the active project
			var activeProject = Projects.FirstOrDefault(x => x.IsActive == true);
			// The first active project in list order becomes the working project, or Guid.Empty
			// when none is active. SetWorkingProjectId rebuilds the trees only if this differs
			// from the current id.
			SetWorkingProjectId(activeProject != null ? activeProject.Id : Guid.Empty);
			m_projects_synched_to = interop.GetLatestChangeNumber(datalock);

			OnPropertyChanged(() => this.Projects);
		}

		// Fallback for when a user opens a file with an active project.
		private void CacheActiveProjects(LcGrDataLock datalock)
		{
            // Use the loaded projects, otherwise fall back to the persisted project.
            m_active_project_ids = GlueRestImpl.CSharpInstance.GetLoadedProjects(datalock);
            // When no projects are loaded, a non-empty persisted id becomes the only active id. If
            // that id is also Guid.Empty, the list stays null or empty and no project is marked
            // active.
            if (m_active_project_ids == null || m_active_project_ids.Count == 0)
            {
                var persistedProjectId = GlueRestImpl.CSharpInstance.GetPersistedProjectId(datalock);
				if (persistedProjectId != Guid.Empty)
                {
                    m_active_project_ids = new List<Guid>(persistedProjectId.AsEnumerable());
                }
			}
		}

        /// <summary>
        /// Replaces every project of the given account with a copy that carries the new account
        /// name.
        /// </summary>
        private void UpdateProjectAccountName(string account_id, string account_name)
        {
            if( Projects == null )
            {
                return;
            }
            var count = 0;
            // The loop runs over a copy, because assigning Projects[count] would otherwise change
            // the collection being enumerated. The count tracks each project's index in Projects.
            foreach( var project_vm in Projects.ToList() )
            {
                if( project_vm.AccountId == account_id )
                {
                    // The replacement is built from id, account id, name and project name only.
                    Projects[count] = new ProjectVM( project_vm.Id, project_vm.AccountId, account_name, project_vm.ProjectName );
                }
                ++count;
            }
        }
		
		public ObservableCollection<ProjectVM> Projects { get; set; }
		public event EventHandler ProjectsCollectionChanged;

		// Changes to the set of Accounts, remaining in sync.
        public void AccountsChanged(LcGrChangeDesc desc)
        {
            if (desc.SerialNumber <= m_accounts_synched_to) //mainly during startup
            {
                return; // previous changes already sent
            }
            var interop = GlueRestImpl.CSharpInstance;
            if (desc.ChangeType == LcGrChangeDescChangeType.Add)
            {
                LcGrAccountDesc account_desc;

                using (var locker = new DataLockHelper(interop))
                {
                    // The lookup runs under the lock, and the view model is built after the lock
                    // is released.
                    account_desc = interop.FindAccount(desc.StringId, locker.Lock);
                }
                // Once the account is added, projects that already reference it pick up its name.
                Accounts.Add(new AccountVM(account_desc));
                UpdateProjectAccountName(desc.StringId, account_desc.Name);

            }
            else if (desc.ChangeType == LcGrChangeDescChangeType.Reset)
            {
                using (var datalock = new DataLockHelper(interop))
                {
                    ResetAccounts(datalock.Lock);
                }
            }
            else if (desc.ChangeType == LcGrChangeDescChangeType.Delete)
            {
                // Accounts are matched by their string id.
                var itemToRemove = Accounts.FirstOrDefault(p => p.Id == desc.StringId);
                Accounts.Remove(itemToRemove);
            }
            else if (desc.ChangeType == LcGrChangeDescChangeType.Edit)
            {
                AccountVM freshAccount;

                using (var datalock = new DataLockHelper(interop))
                {
                    freshAccount = new AccountVM(interop.FindAccount(desc.StringId, datalock.Lock));
                }

                var itemToUpdate = Accounts.FirstOrDefault(p => p.Id == freshAccount.Id);
                if (itemToUpdate != null)
                {
                    // The fresh account takes the old one's index.
                    Accounts[Accounts.IndexOf(itemToUpdate)] = freshAccount;
                }
                // Project names are rewritten only when the account's name has actually changed.
                if (itemToUpdate != null && freshAccount.Name != itemToUpdate.Name)
                {
                    UpdateProjectAccountName(desc.StringId, freshAccount.Name);
                }

            }
        }

        /// <summary>
        /// Rebuilds Accounts and updates the account name on any existing projects as each account
        /// is added.
        /// </summary>
        public void ResetAccounts(LcGrDataLock datalock)
        {
            if (Accounts == null)
			{
				Accounts = new ObservableCollection<AccountVM>();
			}
			else
			{
				Accounts.Clear();
			}
			var interop = GlueRestImpl.CSharpInstance;
			for (int i = 0; i < interop.GetNumAccounts(datalock); ++i)
			{
				var item = new AccountVM(interop.GetAccount(i, datalock));
				Accounts.Add(item);
                UpdateProjectAccountName( item.Id, item.Name );
            }
			// Account notices numbered at or below this value are skipped.
			m_accounts_synched_to = interop.GetLatestChangeNumber(datalock);

			OnPropertyChanged(() => this.Accounts);
		}
		public ObservableCollection<AccountVM> Accounts { get; set; }
		
		// Sets the image to display while waiting for it to appear.
        public Uri WaitingImage
        {
			// The pack URI is created on first read and cached for all later reads.
			get
            {
				if( m_waiting_image_uri == null )
                {
					m_waiting_image_uri = new Uri( "pack://application:,,,/Pelvotor.Glue.Plugin;component/Resources/Images/BIM360_WaitThumbnail_Throbber.gif" );
				}
                return m_waiting_image_uri;
            }
        }
		// Asks the UI to update a matching thumbnail.
        internal void ThumbnailsChanged(LcGrChangeDesc desc)
        {
            // The notice id is first matched against project ids, then against merged-model
            // version ids, then against model version ids. Only the first match has its image
            // refreshed.
            var matchingprojectvm = Projects.FirstOrDefault(p => p.Id == desc.GuidId);
            if( matchingprojectvm != null )
            {
                matchingprojectvm.UpdateImage();
            }
            else
            {
                // Try to find the matching model from the Models list
                var matchingmodelvm = (ModelVM)m_merged_models_file_sys_items.Values.FirstOrDefault(
                    x => x is MergedModelVM && ((MergedModelVM)x).VersionId == desc.GuidId);
                if (matchingmodelvm == null)
                {
                    matchingmodelvm = (ModelVM)m_models_file_sys_items.Values.FirstOrDefault(
                    x => x is ModelVM && ((ModelVM)x).VersionId == desc.GuidId);
                }

                if (matchingmodelvm != null)
                {
                    matchingmodelvm.UpdateImage();
                }
            }
        }
	}
}
