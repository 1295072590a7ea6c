/*
 * Builds and maintains the Vault browser tree for the open document: the main document at the
 * root, one child per loaded model, and below each node the documents it depends on, each carrying
 * its Vault file status, text style and icon. Application events (models changed, main document
 * saved, active document saved) and successful Vault commands trigger either a full
 * RebuildTreeView or a rebuild of one subtree. m_document_to_node maps every document to all nodes
 * showing it, so these events can find the affected nodes. Each rebuild collects an IFile per node
 * in a dictionary, and SetLocalFilesStatus then queries statuses for that whole batch in one call.
 * While EnableUpdatingFilesView is false, application events only set a pending flag, and
 * UpdateVaultBrowserPanel runs the deferred rebuild later.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Collections;
using System.Web.Services.Protocols;

using Autodesk.Pelvotor.Api;
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Context;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Resources;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.Pelvotor.VaultPlugin.Framework;

using WS = Autodesk.Connectivity.WebServices;

using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.VaultPlugin.VM
{
    /// <summary>
    /// View model bound to the browser pane; it subscribes to application document events in its
    /// constructor and relies on DisposeManaged to remove them.
    /// </summary>
    public class VaultBrowserVM : BaseVM
    {
        private VaultBrowserTreeItemVM m_selected_item;
        /// <summary>
        /// Last non-null item assigned to SelectedItem; kept across rebuilds so
        /// SelectOriginalSelection can find the matching new node by document and parent.
        /// </summary>
        private VaultBrowserTreeItemVM m_original_selected_item;
        /// <summary>
        /// Holds either no node or the single root node added by RebuildTreeView;
        /// AddNonModelDependencies reads index 0 as the root.
        /// </summary>
        private ObservableCollection<VaultBrowserTreeItemVM> m_root_files;

        /// <summary>
        /// Dependencies of the active document, gathered on save, that had no node in the tree;
        /// RebuildTreeView attaches them under the root again.
        /// </summary>
        private ObservableCollection<VaultDocument> m_non_model_dependencies;

        /// <summary>
        /// One document can appear under several parents, so each maps to a list; e.g. a file
        /// referenced by two models has two nodes in one list. Nodes hidden by the filters are
        /// cached here too.
        /// </summary>
        private Dictionary<VaultDocument, List<VaultBrowserTreeItemVM>> m_document_to_node;

        /// <summary>
        /// Tree filters applied in AddChild; when both are set, only the non-vaulted filter takes
        /// effect.
        /// </summary>
        private bool m_show_only_non_vaulted;
        private bool m_show_only_modified_level;
        /// <summary>
        /// When false, application events defer the rebuild through m_ui_need_update and results of
        /// Vault commands are not listened to.
        /// </summary>
        private bool m_enable_updating_filesview;

        #region command

        private DelegateCommand<Object> m_select_command;
        private DelegateCommand<Object> m_open_file_command;
        private DelegateCommand<Object> m_refresh_command;
        private DelegateCommand<Object> m_check_in_command;
        private DelegateCommand<Object> m_check_out_command;
        private DelegateCommand<Object> m_undo_check_out_command;
        private DelegateCommand<Object> m_change_state_command;
        private DelegateCommand<Object> m_go_to_vault_command;
        private DelegateCommand<Object> m_refresh_status_command;

        #endregion

        /// <summary>
        /// Returns the flag which indicates whether the vault browser pane is visible or not.
        /// </summary>
        /// <returns>true if the vault browser pane is visible and its content need not be updated; false otherwise.</returns>
        private bool IsVaultBrowserPaneVisible()
        {
            // Besides answering, it records that a rebuild was skipped, so UpdateVaultBrowserPanel
            // can run it once updating is enabled again.
            if (this.EnableUpdatingFilesView == false)
            {
                this.m_ui_need_update = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the rebuild deferred by IsVaultBrowserPaneVisible, if any, and selects the root
        /// because it passes false; calling it again without new events does nothing.
        /// </summary>
        public void UpdateVaultBrowserPanel()
        {
            if (this.m_ui_need_update == true)
            {
                this.RebuildTreeView(false);
                this.m_ui_need_update = false;
            }
        }

        /// <summary>
        /// Set when an application event arrives while updating is disabled; cleared after the
        /// deferred rebuild.
        /// </summary>
        private bool m_ui_need_update;

        public VaultBrowserVM()
            : base("VaultBrowserVM")
        {
            this.m_root_files = new ObservableCollection<VaultBrowserTreeItemVM>();
            this.m_document_to_node = new Dictionary<VaultDocument, List<VaultBrowserTreeItemVM>>();
            this.m_non_model_dependencies = new ObservableCollection<VaultDocument>();

            // These three handlers keep the tree in step with the loaded models and saves;
            // DisposeManaged removes them again.
            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged += new EventHandler<EventArgs>(OnModelsCollectionChanged);
            Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed += new EventHandler<SavedItemChangedEventArgs>(OnDocumentChanged);
            Autodesk.Pelvotor.Api.Application.MainDocument.FileSaved += new EventHandler<FileSaveEventArgs>(OnMainDocumentSaved);
        }

        #region public properties

        public ObservableCollection<VaultBrowserTreeItemVM> RootFiles
        {
            get {return this.m_root_files;}
            private set {this.m_root_files = value;}
        }

        public VaultBrowserTreeItemVM SelectedItem
        {
            get 
            {
                // The getter never returns null: with no selection it caches a placeholder item
                // built from a new untitled document, passing null where other nodes pass this
                // view model. As a result, null checks on SelectedItem elsewhere always pass and
                // only the Document and ModelItem checks matter.
                if (this.m_selected_item == null)
                {
                    VaultDocument document = new VaultDocument(true, String.Empty);
                    m_selected_item = new VaultBrowserTreeItemVM(null, document);
                }
                return this.m_selected_item;
            }
            set 
            {
                // Assigning null clears the field, so the next read creates a fresh placeholder,
                // while m_original_selected_item and the framework selection keep the last real
                // item.
                if (value != this.m_selected_item)
                {
                    this.m_selected_item = value;
                    if (this.m_selected_item != null)
                    {
                        // The node's document becomes the framework context's current selection;
                        // the Vault commands below all pass CommandSource.SelectedDocument.
                        VaultPluginApplication.Instance.FrameworkContext.CurrentSelection = this.m_selected_item.Document;
                        this.m_original_selected_item = this.m_selected_item;
                    }
                    // Each of these getters reads SelectedItem, so their bindings are told to
                    // re-read.
                    OnPropertyChanged(PropertyUtils.GetName(() => SelectedItem));
                    OnPropertyChanged(PropertyUtils.GetName(() => this.SelectCommandText));
                    OnPropertyChanged(PropertyUtils.GetName(() => this.IsChangeStateVisible));
                    OnPropertyChanged(PropertyUtils.GetName(() => this.IsPelvotorNativeFile));
                    OnPropertyChanged(PropertyUtils.GetName(() => this.ShowDetailedInfo));
                    OnPropertyChanged(PropertyUtils.GetName(() => this.IsSelectCommandVisible));
                }
            }
        }

        public String SelectCommandText
        {
            get
            {
                // Appends the quoted item name to the localized label, and falls back to the bare
                // label when the name is empty.
                if (this.SelectedItem != null && !String.IsNullOrEmpty(this.SelectedItem.Name))
                {
                    return Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_SelectCommand") + " \"" + this.SelectedItem.Name + "\"";
                }
                else
                {
                    return Autodesk.Pelvotor.Api.Application.Resources.TryGetString("VaultPlugin_SelectCommand");
                }
            }
        }

        public Boolean ShowOnlyNonVaultedFiles
        {
            get
            {
                return this.m_show_only_non_vaulted;
            }
            set
            {
                if (value != this.m_show_only_non_vaulted)
                {
                    this.m_show_only_non_vaulted = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => this.ShowOnlyNonVaultedFiles));
                    // A filter change rebuilds the whole tree, because AddChild applies the
                    // filters only when nodes are attached; the root ends up selected.
                    this.RebuildTreeView(false);
                }
            }
        }

        public bool ShowOnlyModifiedFiles
        {
            get
            {
                return this.m_show_only_modified_level;
            }
            set
            {
                if (value != this.m_show_only_modified_level)
                {
                    this.m_show_only_modified_level = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => this.ShowOnlyModifiedFiles));
                    // As with the non-vaulted filter, the whole tree is rebuilt and the root
                    // selected.
                    this.RebuildTreeView(false);
                }
            }
        }

        private bool m_show_detailed_info;
        /// <summary>
        /// Only stores the user's choice; ShowDetailedInfo combines it with whether a file is open
        /// and an item is named, so both are raised.
        /// </summary>
        public bool IsDetailedChecked
        {
            get
            {
                return this.m_show_detailed_info;
            }
            set
            {
                if (value != this.m_show_detailed_info)
                {
                    this.m_show_detailed_info = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => this.IsDetailedChecked));
                    OnPropertyChanged(PropertyUtils.GetName(() => this.ShowDetailedInfo));
                }
            }
        }

        public bool ShowDetailedInfo
        {
            get
            {
                // True only when all four conditions hold; e.g. checked with no file open stays
                // false until HasFileOpened changes, which raises ShowDetailedInfo again.
                return this.m_show_detailed_info && this.HasFileOpened && this.SelectedItem != null && !String.IsNullOrEmpty(this.SelectedItem.Name);
            }
        }

        public bool EnableUpdatingFilesView
        {
            get
            {
                return this.m_enable_updating_filesview;
            }
            set
            {
                if (value != this.m_enable_updating_filesview)
                {
                    this.m_enable_updating_filesview = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => this.EnableUpdatingFilesView));
                    // The subscription to successful Vault commands follows this flag, so the tree
                    // ignores command results while updating is off. Removing with a new delegate
                    // works because delegates to the same method and target compare equal.
                    if (this.m_enable_updating_filesview)
                    {
                        VaultPluginApplication.Instance.VaultCommandManager.OnCommandSucceed += new EventHandler<CommandContextArgs>(OnVaultCommandSucceed);
                    }
                    else
                    {
                        VaultPluginApplication.Instance.VaultCommandManager.OnCommandSucceed -= new EventHandler<CommandContextArgs>(OnVaultCommandSucceed);
                    }
                }
            }
        }

        public bool LoggedInVault
        {
            get
            {
                return Entry.ActiveDataController.IsConnected;
            }
        }

        public bool IsChangeStateVisible
        {
            get
            {
                return VaultPluginApplication.Instance.VaultCommandManager.IsCommandVisible("Vault_ChangeState", CommandSource.SelectedDocument);
            }
        }

        public bool IsPelvotorNativeFile
        {
            get
            {
                // When nothing is selected this reads the placeholder's name, since SelectedItem
                // never returns null.
                return NWFileResolution.IsPelvotorNativeFile(this.SelectedItem.Name);
            }
        }

        public Boolean IsSelectCommandVisible
        {
            get 
            {
                // Only nodes created for loaded models, and the root when its model is found,
                // carry a ModelItem; dependency nodes are created without one.
                return this.SelectedItem != null && this.SelectedItem.Document != null && this.SelectedItem.ModelItem != null;
            }
        }

        private bool m_has_file_opened;
        public bool HasFileOpened
        {
            get
            {
                return this.m_has_file_opened;
            }
            private set
            {
                if (value != this.m_has_file_opened)
                {
                    this.m_has_file_opened = value;
                    this.OnPropertyChanged(PropertyUtils.GetName(() => this.HasFileOpened));
                    this.OnPropertyChanged(PropertyUtils.GetName(() => this.ShowDetailedInfo));
                }
            }
        }

        #endregion

        #region public functions
        #region event handler

        private void OnMainDocumentSaved(object sender, FileSaveEventArgs e)
        {
            // While updating is disabled, the save only marks the tree for a later rebuild.
            if (this.IsVaultBrowserPaneVisible() == false)
            {
                return;
            }

            // With an empty main document or no models there is nothing to show, so the tree is
            // emptied instead of rebuilt.
            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear || Autodesk.Pelvotor.Api.Application.MainDocument.Models.Count == 0)
            {
                if (this.m_root_files != null)
                {
                    this.m_root_files.Clear();
                    this.SelectedItem = null;
                    OnPropertyChanged(PropertyUtils.GetName(() => this.RootFiles));
                }
                return;
            }

            // Passing true restores the previous selection instead of selecting the root.
            this.RebuildTreeView(true);
        }

        private void OnModelsCollectionChanged(object sender, EventArgs e)
        {
            // Updated before the visibility check, so ShowDetailedInfo stays right even while the
            // tree is not being rebuilt.
            this.HasFileOpened = !Autodesk.Pelvotor.Api.Application.MainDocument.IsClear;

            if (this.IsVaultBrowserPaneVisible() == false)
            {
                return;
            }

            if (Autodesk.Pelvotor.Api.Application.MainDocument.IsClear)
            {
                if (this.m_root_files != null)
                {
                    this.m_root_files.Clear();
                    this.SelectedItem = null;
                    this.HasFileOpened = false;
                    OnPropertyChanged(PropertyUtils.GetName(() => this.RootFiles));
                }
                return;
            }

            this.RebuildTreeView(true);            
        }

        private void OnDocumentChanged(object sender, SavedItemChangedEventArgs e)
        {
            // Recomputed on every change; only a Saved action with a resolvable active document
            // refills it, so other changes leave the list empty.
            this.m_non_model_dependencies.Clear();

            if (String.IsNullOrEmpty(Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName))
            {
                return;
            }

            VaultDocument activeDocument = VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument;
            if (e.Action == SavedItemChangedAction.Saved && activeDocument != null)
            {
                foreach (VaultDocument item in activeDocument.Dependencies)
                {
                    // Keeps only dependencies that have no node anywhere in the tree and are not
                    // yet listed, so a save never duplicates a shown document.
                    if (!this.m_document_to_node.ContainsKey(item) && !this.m_non_model_dependencies.Contains(item))
                    {
                        m_non_model_dependencies.Add(item);
                    }
                }

                // AddNonModelDependencies reads m_root_files[0], so it only runs when a root
                // exists; statuses are fetched only for the nodes it adds.
                if (this.m_root_files.Count > 0)
                {
                    Dictionary<VaultBrowserTreeItemVM, IFile> itemToVDAFileList = new Dictionary<VaultBrowserTreeItemVM, IFile>();
                    this.AddNonModelDependencies(itemToVDAFileList);
                    this.SetLocalFilesStatus(itemToVDAFileList);
                }
            }
        }

        private void OnVaultCommandSucceed(object sender, CommandContextArgs e)
        {
            VaultDocument document = e.CommandContext;
            // Commands without a document context leave the tree untouched.
            if (document == null)
            {
                return;
            }

            // Re-keys every titled entry with the document GetDocument now returns for its local
            // file, so the command's document, looked up the same way below, can match a key.
            // Untitled entries have no local file and keep their key.
            Dictionary<VaultDocument, List<VaultBrowserTreeItemVM>> newMap = new Dictionary<VaultDocument, List<VaultBrowserTreeItemVM>>();
            foreach (var item in this.m_document_to_node)
            {
                if (item.Key.IsUntitled)
                {
                    newMap[item.Key] = item.Value;
                }
                else
                {
                    VaultDocument key = VaultPluginApplication.Instance.FrameworkContext.GetDocument(item.Key.File.LocalFile, true);
                    newMap[key] = item.Value;
                }
            }

            document = VaultPluginApplication.Instance.FrameworkContext.GetDocument(document.File.LocalFile, true);
            this.m_document_to_node = newMap;

            // Iterates a copy because RebuildTreeView, called inside the loop, clears and refills
            // m_document_to_node; the list taken from the copy stays intact while the rebuild
            // creates new lists for the new nodes.
            Dictionary<VaultDocument, List<VaultBrowserTreeItemVM>> map = new Dictionary<VaultDocument, List<VaultBrowserTreeItemVM>>(this.m_document_to_node);

            if (map.ContainsKey(document))
            {
                List<VaultBrowserTreeItemVM> item_list = map[document];
                foreach (VaultBrowserTreeItemVM item in item_list)
                {
                    if (item != null)
                    {
                        // Gives the node the document instance fetched after the command.
                        item.SetVaultDocument(document);

                        if (VaultPluginApplication.Instance.VaultCommandManager.ActiveCommand != null)
                        {
                            // After a login or logout that leaves the session connected,
                            // dependencies are reloaded from the server for every vaulted document
                            // and the whole tree is rebuilt.
                            if ((VaultPluginApplication.Instance.VaultCommandManager.ActiveCommand is LogInCommandHandler || VaultPluginApplication.Instance.VaultCommandManager.ActiveCommand is LogOutCommandHandler) && Entry.ActiveDataController.IsConnected)
                            {
                                this.RefreshDependenciesForAllDocuments();
                                this.RebuildTreeView(false);
                                continue;
                            }
                        }

                        // A command on the root rebuilds everything; on any other node only its
                        // subtree is rebuilt, and only those nodes get new statuses.
                        if (item.Parent == null)
                        {
                            this.RebuildTreeView(false);
                        }
                        else
                        {
                            Dictionary<VaultBrowserTreeItemVM, IFile> itemToVDAFileList = new Dictionary<VaultBrowserTreeItemVM, IFile>();
                            this.GenerateVDAFile(item, ref itemToVDAFileList);
                            this.SetChildNodesByDocumentDependencies(item, ref itemToVDAFileList);
                            this.SetLocalFilesStatus(itemToVDAFileList);
                        }
                    }
                }

                // The command may have changed the login state.
                OnPropertyChanged(PropertyUtils.GetName(() => this.LoggedInVault));

                // The rebuild may have replaced the nodes, so the previous selection is found
                // again and its UI properties refreshed.
                this.SelectOriginalSelection(true);                
            }
        }

        private void SelectOriginalSelection(bool forceUpdateProperties)
        {
            // Matches by document first, then by parent: the node whose Parent equals the
            // original's parent, or the root when both parents are null. E.g. a file shown under
            // two models is reselected under the same model as before.
            if (this.m_original_selected_item != null && this.m_original_selected_item.Document != null && this.m_document_to_node.ContainsKey(this.m_original_selected_item.Document))
            {
                List<VaultBrowserTreeItemVM> item_list = this.m_document_to_node[this.m_original_selected_item.Document];
                foreach (VaultBrowserTreeItemVM item in item_list)
                {
                    if ((item.Parent == null && this.m_original_selected_item.Parent == null) || (item.Parent != null && item.Parent.Equals(this.m_original_selected_item.Parent)))
                    {
                        item.IsSelected = true;

                        this.SetExpanded(item.Parent, true);

                        // Without forcing, the first match is selected and the loop ends.
                        if (!forceUpdateProperties)
                        {
                            break;
                        }

                        item.ForceUpdateUIByPropertyChanged();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up through Parent links, expanding each ancestor so the selected node is visible,
        /// and stops at the root's null parent.
        /// </summary>
        private void SetExpanded(VaultBrowserTreeItemVM item, bool isExpanded)
        {
            if (item == null)
            {
                return;
            }

            item.IsExpanded = true;
            this.SetExpanded(item.Parent, isExpanded);
        }

        #endregion

        #region command

        public DelegateCommand<Object> SelectCommand
        {
            get
            {
                if (this.m_select_command == null)
                {
                    // Created on first access and reused. Because SelectedItem is never null and
                    // the placeholder has a document, this check passes, and OnSelectFile's
                    // ModelItem check is what keeps dependency nodes from acting.
                    this.m_select_command = new DelegateCommand<Object>(this.OnSelectFile, (o) => { return this.SelectedItem != null && this.SelectedItem.Document != null; });
                }
                return this.m_select_command;
            }
        }

        public DelegateCommand<Object> OpenFileCommand
        {
            get
            {
                if (this.m_open_file_command == null)
                {
                    // Same lazy creation and check as SelectCommand; OnOpenFile also requires an
                    // existing local file.
                    this.m_open_file_command = new DelegateCommand<Object>(this.OnOpenFile, (o) => { return this.SelectedItem != null && this.SelectedItem.Document != null; });
                }
                return this.m_open_file_command;
            }
        }

        public DelegateCommand<Object> RefreshCommand
        {
            get
            {
                if (this.m_refresh_command == null)
                {
                    this.m_refresh_command = new DelegateCommand<Object>((o) => 
                        {
                            VaultPluginApplication.Instance.ExecuteCommand("Vault_Refresh", CommandSource.SelectedDocument);
                        }, 
                        (o) => 
                        {
                            // The command manager decides, for the selected document, whether
                            // Refresh is enabled.
                            return VaultPluginApplication.Instance.VaultCommandManager.IsCommandEnabled("Vault_Refresh", CommandSource.SelectedDocument); 
                        });
                }
                return this.m_refresh_command;
            }
        }

        public DelegateCommand<Object> CheckInCommand
        {
            get
            {
                if (this.m_check_in_command == null)
                {
                    this.m_check_in_command = new DelegateCommand<Object>((o) =>
                    {
                        // Runs with the selected document as its source, the same document against
                        // which whether it is enabled is checked.
                        VaultPluginApplication.Instance.ExecuteCommand("Vault_CheckIn", CommandSource.SelectedDocument);
                    },
                    (o) =>
                    {
                        return VaultPluginApplication.Instance.VaultCommandManager.IsCommandEnabled("Vault_CheckIn", CommandSource.SelectedDocument);
                    });
                }
                return this.m_check_in_command;
            }
        }

        public DelegateCommand<Object> CheckOutCommand
        {
            get
            {
                if (this.m_check_out_command == null)
                {
                    this.m_check_out_command = new DelegateCommand<Object>((o) =>
                    {
                        VaultPluginApplication.Instance.ExecuteCommand("Vault_CheckOut", CommandSource.SelectedDocument);
                    },
                    (o) =>
                    {
                        // As with check-in, the command manager decides for the selected document.
                        return VaultPluginApplication.Instance.VaultCommandManager.IsCommandEnabled("Vault_CheckOut", CommandSource.SelectedDocument);
                    });
                }
                return this.m_check_out_command;
            }
        }

        public DelegateCommand<Object> UndoCheckOutCommand
        {
            get
            {
                if (this.m_undo_check_out_command == null)
                {
                    this.m_undo_check_out_command = new DelegateCommand<Object>((o) =>
                    {
                        VaultPluginApplication.Instance.ExecuteCommand("Vault_UndoCheckOut", CommandSource.SelectedDocument);
                    },
                    (o) =>
                    {
                        // Enabled state comes from the command manager, as for the other Vault
                        // commands.
                        return VaultPluginApplication.Instance.VaultCommandManager.IsCommandEnabled("Vault_UndoCheckOut", CommandSource.SelectedDocument);
                    });
                }
                return this.m_undo_check_out_command;
            }
        }

        public DelegateCommand<Object> ChangeStateCommand
        {
            get
            {
                if (this.m_change_state_command == null)
                {
                    this.m_change_state_command = new DelegateCommand<Object>((o) =>
                    {
                        VaultPluginApplication.Instance.ExecuteCommand("Vault_ChangeState", CommandSource.SelectedDocument);
                    },
                    (o) =>
                    {
                        // Enabled state comes from the command manager; whether the button shows
                        // at all is IsChangeStateVisible.
                        return VaultPluginApplication.Instance.VaultCommandManager.IsCommandEnabled("Vault_ChangeState", CommandSource.SelectedDocument);
                    });
                }
                return this.m_change_state_command;
            }
        }

        public DelegateCommand<Object> GoToVaultCommand
        {
            get
            {
                if (this.m_go_to_vault_command == null)
                {
                    this.m_go_to_vault_command = new DelegateCommand<Object>((o) =>
                    {
                        VaultPluginApplication.Instance.ExecuteCommand("Vault_GoToVault", CommandSource.SelectedDocument);
                    },
                    (o) =>
                    {
                        // Always enabled, unlike the Vault commands above, which ask the command
                        // manager.
                        return true;
                    });
                }
                return this.m_go_to_vault_command;
            }
        }

        public DelegateCommand<Object> RefreshStatusCommand
        {
            get
            {
                if (this.m_refresh_status_command == null)
                {
                    this.m_refresh_status_command = new DelegateCommand<Object>((o) =>
                    {
                        // Collects every cached node, including those hidden by the filters, and
                        // refreshes their statuses in one query without rebuilding the tree
                        // structure.
                        Dictionary<VaultBrowserTreeItemVM, IFile> itemToVDAFile = new Dictionary<VaultBrowserTreeItemVM, IFile>();
                        foreach (var pair in this.m_document_to_node)
                        {
                            foreach (var item in pair.Value)
                            {
                                this.GenerateVDAFile(item, ref itemToVDAFile);
                            }
                        }
                        this.SetLocalFilesStatus(itemToVDAFile);
                        // The forced UI refresh is skipped for untitled documents, which include
                        // the placeholder.
                        if (this.SelectedItem != null && !this.SelectedItem.Document.IsUntitled)
                        {
                            this.SelectedItem.ForceUpdateUIByPropertyChanged();
                        }
                    },
                    (o) =>
                    {
                        return true;
                    });
                }
                return this.m_refresh_status_command;
            }
        }

        #endregion
        #endregion

        #region private functions
        private void OnSelectFile(Object obj)
        {
            // Replaces the model selection with the node's model item; dependency nodes have no
            // ModelItem, so nothing happens for them.
            if (this.SelectedItem != null && this.SelectedItem.Document != null && this.SelectedItem.ModelItem != null)
            {
                Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Clear();
                Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Add(this.SelectedItem.ModelItem);
            }
        }

        private void OnOpenFile(Object obj)
        {
            if (this.SelectedItem != null && this.SelectedItem.Document != null && this.SelectedItem.Document.File != null)
            {
                // Process.Start with a file path uses the shell, starting the program associated
                // with the file type; a missing local file does nothing, and start failures are
                // shown in a message box.
                if (IOUtils.IsFileExisting(this.SelectedItem.Document.File.LocalFile))
                {
                    try
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo(this.SelectedItem.Document.File.LocalFile);
                        Process.Start(startInfo);
                    }
                    catch (System.InvalidOperationException e)
                    {
                        NWMessageBox.Show(e.Message, NWMessageBox.Icon.Error);
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                        NWMessageBox.Show(e.Message, NWMessageBox.Icon.Error);
                    }
                }
            }
        }

        private void RebuildTreeView(bool documentChanged)
        {
            // Starts from empty: every node and cache entry is recreated, so node references held
            // elsewhere become stale.
            this.m_root_files.Clear();
            this.m_document_to_node.Clear();

            Dictionary<VaultBrowserTreeItemVM, IFile> itemToVDAFileList = new Dictionary<VaultBrowserTreeItemVM, IFile>();
            VaultBrowserTreeItemVM rootNode = this.GetRootNode();
            rootNode.IsExpanded = true;
            this.m_root_files.Add(rootNode);

            // Each node gets an entry in itemToVDAFileList as it is created, and the whole batch
            // is queried for statuses once the tree is complete.
            this.GenerateVDAFile(rootNode, ref itemToVDAFileList);

            this.GetLocalDependencies(rootNode, ref itemToVDAFileList, documentChanged);
            // For a root that is not a native file, its children are set from its own
            // dependencies; that call first clears the children GetLocalDependencies attached.
            if (!NWFileResolution.IsPelvotorNativeFile(rootNode.Name))
            {
                this.SetChildNodesByDocumentDependencies(rootNode, ref itemToVDAFileList);
            }

            // Dependencies found on the last save are attached to the root again after the
            // rebuild.
            if (this.m_non_model_dependencies.Count > 0)
            {
                this.AddNonModelDependencies(itemToVDAFileList);
            }            

            OnPropertyChanged(PropertyUtils.GetName(() => this.RootFiles));
            OnPropertyChanged(PropertyUtils.GetName(() => this.LoggedInVault));

            // Runs after the tree is complete, so the single status query covers every node
            // collected above.
            this.SetLocalFilesStatus(itemToVDAFileList);

            // After a document event the previous selection is restored; otherwise, e.g. after a
            // filter change, the root is selected.
            if (documentChanged)
            {
                this.SelectOriginalSelection(false);
            }
            else
            {
                rootNode.IsSelected = true;
            }
        }

        private VaultBrowserTreeItemVM GetRootNode()
        {
            VaultDocument document = null;
            // An unsaved main document, or one the framework context cannot resolve, is
            // represented by an untitled document named with the active document's suggested file
            // name.
            if (String.IsNullOrEmpty(Autodesk.Pelvotor.Api.Application.MainDocument.FileName))
            {
                document = new VaultDocument(true, Autodesk.Pelvotor.Api.Application.ActiveDocument.SuggestedFileName);
            }
            else
            {
                document = VaultPluginApplication.Instance.FrameworkContext.GetDocument(Autodesk.Pelvotor.Api.Application.MainDocument.FileName, true);
                if (document == null)
                {
                    document = new VaultDocument(true, Autodesk.Pelvotor.Api.Application.ActiveDocument.SuggestedFileName);
                }
            }

            VaultBrowserTreeItemVM item = new VaultBrowserTreeItemVM(this, document);
            // The root is cached like any other node, so Vault command results on the main
            // document find it.
            this.CacheTreeItem(item);
            return item;
        }

        private void GetLocalDependencies(VaultBrowserTreeItemVM rootNode, ref Dictionary<VaultBrowserTreeItemVM, IFile> vdaFileList, bool documentChanged)
        {
            foreach (Model model in Autodesk.Pelvotor.Api.Application.MainDocument.Models)
            {
                // A model with no file name, or whose file is the active document itself (compared
                // case-insensitively), is the root's own model and only supplies the root's
                // ModelItem.
                if (String.IsNullOrEmpty(model.FileName) || String.Compare(model.FileName, Autodesk.Pelvotor.Api.Application.ActiveDocument.FileName, true) == 0)
                {
                    rootNode.ModelItem = model.RootItem;
                    continue;
                }

                VaultDocument curDocument = VaultPluginApplication.Instance.FrameworkContext.GetDocument(model.FileName, true);
                if (curDocument == null)
                {
                    // The first model whose document cannot be resolved ends the loop, and later
                    // models get no node.
                    break;
                }
                VaultBrowserTreeItemVM curItem = this.GetCachedItem(curDocument, rootNode, model.RootItem);

                // The status entry is added even when the node is already a child.
                this.GenerateVDAFile(curItem, ref vdaFileList);                

                // A model loaded twice yields the same cached node, which receives its dependency
                // subtree and is attached only once.
                if (!rootNode.Children.Contains(curItem))
                {
                    this.SetChildNodesByDocumentDependencies(curItem, ref vdaFileList);

                    this.AddChild(rootNode, curItem);
                }
            }
        }

        private void CacheTreeItem(VaultBrowserTreeItemVM treeItem)
        {
            List<VaultBrowserTreeItemVM> itemList = null;
            // A node equal to one already listed for its document is not added again; a document's
            // first node creates its list.
            if (this.m_document_to_node.ContainsKey(treeItem.Document))
            {
                itemList = this.m_document_to_node[treeItem.Document];
                if (!itemList.Contains(treeItem))
                {
                    itemList.Add(treeItem);
                }
            }
            else
            {
                itemList = new List<VaultBrowserTreeItemVM>();
                itemList.Add(treeItem);
                this.m_document_to_node[treeItem.Document] = itemList;
            }
        }

        private void RefreshDependenciesForAllDocuments()
        {
            // Gathers the main document and each model's document that resolves and is vaulted,
            // without duplicates, then asks the server for their current dependencies.
            List<VaultDocument> documentList = new List<VaultDocument>();
            if (!String.IsNullOrEmpty(Autodesk.Pelvotor.Api.Application.MainDocument.FileName))
            {
                VaultDocument document = VaultPluginApplication.Instance.FrameworkContext.GetDocument(Autodesk.Pelvotor.Api.Application.MainDocument.FileName, true);
                if (document != null && document.IsVaulted)
                {
                    documentList.Add(document);
                }
            }

            foreach (Model model in Autodesk.Pelvotor.Api.Application.MainDocument.Models)
            {
                VaultDocument document = VaultPluginApplication.Instance.FrameworkContext.GetDocument(model.FileName, true);
                if (document != null && document.IsVaulted && !documentList.Contains(document))
                {
                    documentList.Add(document);
                }
            }

            this.GetDependenciesFromVaultServer(documentList);
        }

        private void AddNonModelDependencies(Dictionary<VaultBrowserTreeItemVM, IFile> itemToVDAFile)
        {
            foreach (VaultDocument file in this.m_non_model_dependencies)
            {
                VaultBrowserTreeItemVM item = this.GetCachedItem(file, this.m_root_files[0], null);
                if (!itemToVDAFile.ContainsKey(item) && !this.m_root_files[0].Children.Contains(item) && this.m_root_files[0].Document.Dependencies.Contains(file))
                {
                    this.AddChild(this.m_root_files[0], item);
                    this.GenerateVDAFile(item, ref itemToVDAFile);
                }
            }
        }

        private void GetDependenciesFromVaultServer(List<VaultDocument> documents)
        {
            // Return directly if we are not logged-in.
            if (!LoggedInVault)
            {
                return;
            }

            // All documents go to the server in one call; a SOAP fault is shown to the user and
            // the method returns normally.
            try
            {
                List<IFile> vdaFileList = new List<IFile>();
                foreach (var item in documents)
                {
                    vdaFileList.Add(item.File.VDAFile);
                }
                VaultUtils.UpdateDocumentDependenciesFromVaultServer(vdaFileList);
            }
            catch (SoapException e)
            {
                VaultUtils.ShowVaultServerException(e);
            }
        }

        private void SetChildNodesByDocumentDependencies(VaultBrowserTreeItemVM parentItem, ref Dictionary<VaultBrowserTreeItemVM, IFile> vdaFileList)
        {
            // Rebuilds the subtree depth first: existing children are cleared, then each
            // dependency gets a cached node, its own subtree and a status entry before it is
            // attached. This order means a node's children are known when AddChild decides whether
            // to show it.
            parentItem.Children.Clear();

            foreach (VaultDocument dependency in parentItem.Document.Dependencies)
            {
                VaultBrowserTreeItemVM currentItem = this.GetCachedItem(dependency, parentItem, null);

                // A dependency listed twice under the same parent resolves to the same cached node
                // and is handled once.
                if (!parentItem.Children.Contains(currentItem))
                {
                    this.GenerateVDAFile(currentItem, ref vdaFileList);
                    this.SetChildNodesByDocumentDependencies(currentItem, ref vdaFileList);
                    this.AddChild(parentItem, currentItem);
                }
            }
        }

        /// <summary>
        /// Create or get the tree item corresponding to the input framework document and treeItem.
        /// If one tree item has already created, directly return that tree item; otherwise create one
        /// and parentItem/modelItem and return the created item.
        /// </summary>
        /// <param name="document">the operator document</param>
        /// <param name="parentItem">the operator document's parent</param>
        /// <param name="modelItem">the model item corresponding to the document</param>
        /// <returns>tree item</returns>
        private VaultBrowserTreeItemVM GetCachedItem(VaultDocument document, VaultBrowserTreeItemVM parentItem, ModelItem modelItem)
        {
            // A candidate is always built, with its parent set, and compared through Equals
            // against the document's cached nodes; the first equal node is returned, otherwise the
            // candidate is cached and returned.
            VaultBrowserTreeItemVM tempItem = new VaultBrowserTreeItemVM(this, document, modelItem);
            tempItem.Parent = parentItem;

            if (this.m_document_to_node.ContainsKey(document))
            {
                List<VaultBrowserTreeItemVM> itemList = this.m_document_to_node[document];
                foreach (VaultBrowserTreeItemVM existItem in itemList)
                {
                    if (tempItem.Equals(existItem))
                    {
                        return existItem;
                    }
                }
            }

            this.CacheTreeItem(tempItem);
            return tempItem;
        }

        private void AddChild(VaultBrowserTreeItemVM parentItem, VaultBrowserTreeItemVM childItem)
        {
            // A node with visible children is always shown, so matching descendants stay
            // reachable. Otherwise the non-vaulted filter is checked first, then the modified
            // filter; e.g. with both filters on, a vaulted modified leaf is hidden. Hidden nodes
            // still get Parent set and stay cached.
            if (childItem.Children.Count > 0)
            {
                parentItem.Children.Add(childItem);
            }
            else if (this.m_show_only_non_vaulted)
            {
                if (!childItem.Document.IsVaulted)
                {
                    parentItem.Children.Add(childItem);
                }
            }
            else if (this.m_show_only_modified_level)
            {
                if (childItem.IsModified)
                {
                    parentItem.Children.Add(childItem);
                }
            }
            else
            {
                parentItem.Children.Add(childItem);
            }

            childItem.Parent = parentItem;
        }

        private void SetLocalFilesStatus(Dictionary<VaultBrowserTreeItemVM, IFile> itemToVDAFiles)
        {
            // While not logged in, statuses and icons keep their previous values.
            if (!LoggedInVault)
            {
                return;
            }

            // Statuses are paired with items by position. This relies on the same unmodified
            // dictionary being enumerated in the same order twice, and on GetLocalFileStatus
            // returning one status per file in input order.
            List<IFile> fileList = new List<IFile>();
            foreach (KeyValuePair<VaultBrowserTreeItemVM, IFile> pair in itemToVDAFiles)
            {
                fileList.Add(pair.Value);
            }
            IList<IFileStatus> statusList = new List<IFileStatus>();
            try
            {
                // The data controller is refreshed before the query; a SOAP or web failure is
                // handled and leaves every node's status untouched.
                Entry.ActiveDataController.RefreshOperation();
                statusList = VaultWrapper.GetLocalFileStatus(fileList);
            }
            catch (SoapException exception)
            {
                VaultUtils.HandleVaultException(exception);
                return;    // Bail out
            }
            catch (System.Net.WebException exception)
            {
                VaultUtils.HandleVaultException(exception);
                return;    // Bail out
            }

            int i = 0;
            foreach (KeyValuePair<VaultBrowserTreeItemVM, IFile> pair in itemToVDAFiles)
            {
                IFileStatus curStatus = statusList[i++];
                pair.Key.LocalFileStatus = curStatus;

                // For a null status, LocalFileStatus becomes null but the previous TextStyle
                // stays; otherwise colour and any font flags are copied into a new style.
                if (curStatus != null)
                {
                    CheckoutTextStyle textStyle = new CheckoutTextStyle();
                    textStyle.Color = curStatus.TextColor;
                    if (curStatus.TextFont != null)
                    {
                        textStyle.Bold = curStatus.TextFont.Bold;
                        textStyle.Italic = curStatus.TextFont.Italic;
                        textStyle.Underline = curStatus.TextFont.Underline;
                        textStyle.StrikeOut = curStatus.TextFont.Strikeout;
                    }
                    pair.Key.TextStyle = textStyle;
                }
            }

            foreach (VaultBrowserTreeItemVM item in itemToVDAFiles.Keys)
            {
                // A document whose Vault file no longer exists shows no status icon.
                if (!item.Document.IsVaultFileStillExisted)
                {
                    item.FileStatusIcon = null;
                    continue;
                }

                // The parent document's status goes to the icon lookup when it has one and its
                // Vault file still exists; when AppLoginManager.IsBaseVaultServer() is true, no
                // parent statuses are passed at all.
                List<IFileStatus> parents = new List<IFileStatus>();
                if (item.Document.Parent != null && item.Document.Parent.File.LocalFileStatus != null && item.Document.Parent.IsVaultFileStillExisted)
                {
                    parents.Add(item.Document.Parent.File.LocalFileStatus);
                }

                if (VaultPluginApplication.Instance.AppLoginManager.IsBaseVaultServer())
                {
                    item.FileStatusIcon = VaultWrapper.GetFileStatusIcon(item.LocalFileStatus, null);
                }
                else
                {
                    item.FileStatusIcon = VaultWrapper.GetFileStatusIcon(item.LocalFileStatus, parents);
                }
            }
        }

        private void GenerateVDAFile(VaultBrowserTreeItemVM item, ref Dictionary<VaultBrowserTreeItemVM, IFile> file_list)
        {
            // Untitled documents have no local file, so the suggested name serves as the path. An
            // item already in the batch has its entry overwritten, so each node is queried at most
            // once.
            String filePath = item.Document.IsUntitled ? item.Document.SuggestedFileName : item.Document.File.LocalFile;
            IFile vdaFile = new Autodesk.DataManagement.Addin.Framework.Services.File(filePath);
            file_list[item] = vdaFile;
        }
        #endregion

        protected override void DisposeManaged()
        {
            this.m_root_files.Clear();
            this.m_document_to_node.Clear();            
            this.m_non_model_dependencies.Clear();

            // Removes the three handlers added in the constructor, so the application's documents
            // no longer reference this view model through them.
            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged -= new EventHandler<EventArgs>(OnModelsCollectionChanged);
            Autodesk.Pelvotor.Api.Application.ActiveDocument.DocumentInfo.Changed -= new EventHandler<SavedItemChangedEventArgs>(OnDocumentChanged);
            Autodesk.Pelvotor.Api.Application.MainDocument.FileSaved -= new EventHandler<FileSaveEventArgs>(OnMainDocumentSaved);

            base.DisposeManaged();
        }
    }
}
