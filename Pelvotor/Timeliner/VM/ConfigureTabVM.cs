using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using Property = System.Tuple<string, string, System.Action<string>>;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// VM class for the configure tab.
    /// </summary>
    public class ConfigureTabVM : BaseTabVM, INameValidator
    {
        #region Class Data Members

        /// <summary>
        /// Collection VM
        /// </summary>
        private ObservableCollection<SimulationTaskTypeVM> m_sim_task_types;

        /// <summary>
        /// Collection VM
        /// </summary>
        private SimulationStatusVMCollection m_sim_statuses;

        /// <summary>
        /// Track selected Type
        /// </summary>
        private SimulationTaskTypeVM m_selected_type;

        /// <summary>
        /// Command for adding a new item
        /// </summary>
        private ICommand m_add_type;

        /// <summary>
        /// Command for deleting an existing item
        /// </summary>
        private ICommand m_delete_type;

        /// <summary>
        /// Stream for querying the document TimeLiner
        /// </summary>
        private DocumentTimeliner m_doc_tl;

        /// <summary>
        /// Timeliner inspector dialog box VM
        /// </summary>
        private AppearanceDialogVM m_appearance_dialog;


        /// <summary>
        /// True while the name is being edited
        /// </summary>
        private bool m_is_editing_name;


        /// <summary>
        /// Flag to control the reloading due to multiple events
        /// </summary>
        private bool m_should_reload = true;

        #endregion

        #region Construction

        /// <inheritdoc />
        public ConfigureTabVM()
            : base("TABS_CONFIGURE", "ConfigureTabVM")
        {
            // The handler is detached in DisposeManaged; without that the document would keep this
            // VM alive and keep updating its collections.
            m_doc_tl = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
            m_doc_tl.Changed += OnTimeLinerChanged;

            // Reload runs after subscribing so that a change raised during construction is not
            // lost between the load and the subscription.
            Reload();
        }

        #endregion

        #region Abstract Implementation

        /// <inheritdoc />
        protected override void SelectedChanged(bool selected)
        {
            // nothing
        }

        /// <inheritdoc />
        protected override void DisposeManaged()
        {
            // Base disposal runs before the handler is detached, so an event arriving in between
            // still reaches this VM.
            base.DisposeManaged();
            m_doc_tl.Changed -= OnTimeLinerChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// App dialog
        /// </summary>
        public AppearanceDialogVM AppearanceDialog => m_appearance_dialog ?? (m_appearance_dialog = new AppearanceDialogVM());

        /// <summary>
        /// Collection of simulation tasks
        /// </summary>
        public ObservableCollection<SimulationTaskTypeVM> SimTaskTypes => 
            m_sim_task_types ?? (m_sim_task_types = new ObservableCollection<SimulationTaskTypeVM>());

        /// <summary>
        /// Selected task
        /// </summary>
        public SimulationTaskTypeVM SelectedTaskType
        {
            get => m_selected_type;
            set
            {
                // Equal assignments are ignored so bindings and the delete command are not
                // notified for no change.
                if (m_selected_type == value) return;

                m_selected_type = value;
                // The delete command's CanExecute depends on the selection, so it is re-queried
                // after every change.
                OnPropertyChanged(PropertyUtils.GetName(() => SelectedTaskType));
                (DeleteTaskType as DelegateCommand<object>)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Collection of simulation status VM.
        /// </summary>
        public SimulationStatusVMCollection BindingStatuses =>
            m_sim_statuses ?? (m_sim_statuses = new SimulationStatusVMCollection());

        /// <summary>
        /// True if editing the name at start up.
        /// </summary>
        public bool IsEditingName
        {
            get => m_is_editing_name;
            set
            {
                // Equal assignments are ignored so the view is not notified for no change.
                if (m_is_editing_name == value) return;

                m_is_editing_name = value;
                OnPropertyChanged(PropertyUtils.GetName(() => IsEditingName));
            }
        }

        #endregion

        #region Public Access

        /// <summary>
        /// Return the VM for a given state.
        /// </summary>
        /// <param name="status">simulation status</param>
        /// <returns>the status VM</returns>
        public SimulationStatusVM FindStatus(SimulationStatus status)
        {
            // The first three entries are the fixed Hidden, Created and Deleted statuses; with
            // fewer than three the list has not been loaded, so nothing is looked up.
            if (m_sim_statuses.Count < 3)
            {
                return null;
            }

            // Fixed modes map to fixed slots: Hidden at 0, Created at 1, Deleted at 2; each slot's
            // mode is still checked so a reordered list yields null rather than the wrong status.
            switch (status.AppearanceMode)
            {
                case SimulationAppearanceMode.Created:
                    return m_sim_statuses[1].AppearanceMode == SimulationAppearanceMode.Created ? m_sim_statuses[1] : null;
                case SimulationAppearanceMode.Deleted:
                    return m_sim_statuses[2].AppearanceMode == SimulationAppearanceMode.Deleted ? m_sim_statuses[2] : null;
                case SimulationAppearanceMode.Hidden:
                    return m_sim_statuses[0].AppearanceMode == SimulationAppearanceMode.Hidden ? m_sim_statuses[0] : null;
                default:
                    // Any other mode is a user appearance and is matched by its display name.
                    return FindStatusByName(status.SimulationAppearanceName);
            }
        }

        /// <summary>
        /// Find an status for its name.
        /// </summary>
        /// <param name="appearanceName">display name</param>
        /// <returns>the status if any</returns>
        private SimulationStatusVM FindStatusByName(string appearanceName)
        {
            // Searching starts at 3 to skip the three fixed statuses; the first match wins if
            // names repeat.
            for (var i = 3; i < m_sim_statuses.Count; i++)
            {
                if(appearanceName == m_sim_statuses[i].UserAppearanceName)
                {
                    return m_sim_statuses[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Mute or enable the reloading.
        /// </summary>
        /// <param name="enabled">on/off</param>
        /// <remarks>
        /// Only cleared by reload command!
        /// </remarks>
        public void SetReload(bool enabled)
        {
            // While disabled, both ReloadStatuses and ReloadTypes return without touching the
            // collections, including the reload triggered by a Reset event.
            m_should_reload = enabled;
        }

        /// <summary>
        /// Public access for reload both data types.
        /// </summary>
        public void Reload()
        {
            // Statuses are rebuilt before types, so status lookups made while the type VMs are
            // created see the current list.
            ReloadStatuses();
            ReloadTypes();
        }

        /// <summary>
        /// Public access for reload of statuses.
        /// </summary>
        public void ReloadStatuses()
        {
            if (!m_should_reload)
            {
                return;
            }

            // The three fixed statuses must stay at indices 0, 1 and 2; every document appearance
            // index is shifted by 3 to reach its entry here.
            BindingStatuses.Clear();
            BindingStatuses.Add(new SimulationStatusVM(SimulationAppearanceMode.Hidden));
            BindingStatuses.Add(new SimulationStatusVM(SimulationAppearanceMode.Created));
            BindingStatuses.Add(new SimulationStatusVM(SimulationAppearanceMode.Deleted));
            foreach (var appearance in m_doc_tl.SimulationAppearances)
            {
                BindingStatuses.Add(new SimulationStatusVM(new SimulationAppearanceVM(appearance, null, -1)));
            }
        }

        /// <summary>
        /// Public access for reload of types.
        /// </summary>
        public void ReloadTypes()
        {
            if (!m_should_reload)
            {
                return;
            }

            SimTaskTypes.Clear();
            // Selection is cleared because the old selected VM no longer belongs to the rebuilt
            // list, and this also disables the delete command.
            SelectedTaskType = null;
            foreach (var savedItem in m_doc_tl.SimulationTaskTypes)
            {
                var savedTT = new SimulationTaskTypeVM(savedItem as SimulationTaskType, this);
                SimTaskTypes.Add(savedTT);
            }
        }

        #endregion

        #region Timeliner Handling

        /// <summary>
        /// Delegation for timeliner events VM data changes
        /// </summary>
        private void OnTimeLinerChanged (object sender, SavedItemChangedEventArgs args)
        {
            // Each action is mirrored onto the VM collections by index, so they must stay in the
            // same order as the document lists; unknown actions are ignored.
            switch (args.Action)
            {  
                case SavedItemChangedAction.Insert: 
                    AddItem(args);
                    break;
                case SavedItemChangedAction.Edit: 
                    EditItem(args);
                    break;
                case SavedItemChangedAction.Remove: 
                    RemoveItem(args);
                    break;
                case SavedItemChangedAction.Move: 
                    MoveItem(args);
                    break;
                case SavedItemChangedAction.Replace: 
                    ReplaceItem(args);
                    break;
                case SavedItemChangedAction.Reset: 
                    ResetItem(args);
                    break;
            }
        }

        /// <summary>
        /// Delegation for timeliner add events
        /// </summary>
        private void AddItem (SavedItemChangedEventArgs args)
        {
            if (args.NewItem is SimulationTaskType)
            {
                var savedTT = new SimulationTaskTypeVM((SimulationTaskType)args.NewItem, this);
                // The document index maps directly onto SimTaskTypes because that list holds only
                // task types in document order.
                SimTaskTypes.Insert(args.NewIndex, savedTT);
                SelectedTaskType = SimTaskTypes[args.NewIndex];
                // A newly added type is selected and opened for name editing, so adding from the
                // command lands the user in the name editor.
                IsEditingName = true;
            }
            else if (args.NewItem is SimulationAppearance)
            {
                var savedAVM = new SimulationAppearanceVM((SimulationAppearance)args.NewItem, null, -1);
                var savedSVM = new SimulationStatusVM(savedAVM);
                // The offset of 3 skips the fixed statuses; a document appearance at index 0 goes
                // to position 3.
                BindingStatuses.Insert(args.NewIndex + 3, savedSVM);
            }
        }

        /// <summary>
        /// Delegation for timeliner change events
        /// </summary>
        private void EditItem (SavedItemChangedEventArgs args)
        {
            // The existing VM is updated in place rather than replaced, so bindings and selection
            // on it survive the change.
            if(args.OldItem is SimulationAppearance)
            {
                BindingStatuses[args.NewIndex + 3].Appearance.UpdateProperties(
                    (SimulationAppearance) args.NewItem);
            }
            else if(args.OldItem is SimulationTaskType)
            {
                SimTaskTypes[args.NewIndex].UpdateProperties((SimulationTaskType)args.NewItem);
            }
        }

        /// <summary>
        /// Delegation for timeliner remove events
        /// </summary>
        private void RemoveItem (SavedItemChangedEventArgs args)
        {
            if (args.OldItem is SimulationTaskType)
            {
                // Only the VM at the old index is removed; if it was selected, SelectedTaskType
                // still refers to it.
                SimTaskTypes.RemoveAt(args.OldIndex);
            }
            else if (args.OldItem is SimulationAppearance)
            {
                BindingStatuses.RemoveAt(args.OldIndex + 3);
            }
        }

        /// <summary>
        /// Delegation for timeliner move events
        /// </summary>
        private void MoveItem (SavedItemChangedEventArgs args)
        {
            if (args.OldItem is SimulationTaskType)
            {
                SimTaskTypes.Move(args.OldIndex, args.NewIndex);
            }
            else if (args.OldItem is SimulationAppearance)
            {
                // Both indices are shifted by 3; moving appearance 0 to 2 moves list entries 3 to
                // 5.
                BindingStatuses.Move(args.OldIndex + 3, args.NewIndex + 3);
            }
        }

        /// <summary>
        /// Delegation for timeliner replace events
        /// </summary>
        private void ReplaceItem (SavedItemChangedEventArgs args)
        {
            if (args.OldItem is SimulationTaskType)
            {
                // Removing before inserting keeps the indices valid when old and new index are
                // equal.
                SimTaskTypes.RemoveAt(args.OldIndex);
                var savedTT = new SimulationTaskTypeVM((SimulationTaskType)args.NewItem, this);
                SimTaskTypes.Insert(args.NewIndex, savedTT);
            }
            else if (args.OldItem is SimulationAppearance)
            {
                BindingStatuses.RemoveAt(args.OldIndex + 3);
                var savedAVM = new SimulationAppearanceVM((SimulationAppearance)args.NewItem, null, -1);
                var savedSVM = new SimulationStatusVM(savedAVM);
                BindingStatuses.Insert(args.NewIndex + 3, savedSVM);
            }
        }

        /// <summary>
        /// Delegation for timeliner reset events
        /// </summary>
        private void ResetItem (SavedItemChangedEventArgs args)
        {
            // A reset carries no per-item data, so both collections are rebuilt from the document.
            Reload();
        }

        #endregion

        #region Commands for editing item names

        /// <summary>
        /// Gets and creates the add task type command.
        /// </summary>
        public ICommand AddTaskType => m_add_type ?? (m_add_type = new DelegateCommand<object>(
            p =>
            {
                // The document is changed through the copy-add call; the VM list is updated only
                // by the resulting ItemAdded event.
                var tt = new SimulationTaskType {DisplayName = NewTaskTypeName()};
                m_doc_tl.SimulationTaskTypeAddCopy(tt);
            }));

        /// <summary>
        /// Generate a new name for a new type
        /// </summary>
        private string NewTaskTypeName()
        {
            // The base name is localised; if it is taken, a counter starting at 2 is appended, for
            // example "New (2)", then "New (3)", until a free name is found.
            var plugin = (Plugin) TimelinerDockPanePlugin.MyPlugin;
            var root = plugin.TryGetString("CONFIGURE_NEW_TASK_TYPE");
            if (NameValid(root))
            {
                return root;
            }

            string name;
            var i = 2;
            do
            {
                // The counter is concatenated into the format string, so a brace in the localised
                // name would break string.Format.
                name = string.Format(root + " ({0})", (i++).ToString());
            } while (!NameValid(name));
            return name;
        }


        /// <summary>
        /// Gets and creates the delete task type command.
        /// </summary>
        public ICommand DeleteTaskType => m_delete_type ?? (m_delete_type = new DelegateCommand<object>(
                   p =>
                   {
                       // Removal is by display name and the VM list follows through the
                       // ItemRemoved event; CanExecute guarantees a selection here.
                       m_doc_tl.SimulationTaskTypeRemoveByDisplayName(SelectedTaskType.Name);
                   }, p => SelectedTaskType != null));



        /// <summary>
        /// Check whether the given name is valid.
        /// </summary>
        /// <param name="newName">the name to check</param>
        /// <returns>true for valid</returns>
        public bool NameValid(string newName)
        {
            // A null name is invalid; otherwise a name is valid only if no existing task type has
            // exactly that name (case-sensitive).
            if (newName == default)
            {
                return false;
            }

            foreach (var type in SimTaskTypes)
            {
                if (newName == type.Name)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
