/*
 * View model for a panel that lists the sheets and models of the main document, tracks which of
 * them the user has selected, and exposes commands to activate, rename, delete, convert, append,
 * merge, insert and print them. The constructor subscribes to the document info's Changed event
 * and builds a FileVM from the document's DocumentInfo. OnDocumentChanged then keeps
 * FileVM.SheetCollection in step with the document, index for index. Each sheet's selection change
 * comes back through OnSheetSelectedChanged, which keeps SheetSelection current and raises the
 * property and can-execute notifications that the bound UI depends on. DisposeManaged removes both
 * event subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.CUI;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer.Resources;
using Autodesk.Pelvotor.Gui.Utilities;

using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.MultiSheet.VM
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcUSession = PelvoTor.clr.LcUSession;

    /// <summary>
    /// Binds a document's sheet list to the UI. The sheet collection's order is kept equal to the
    /// document's sheet order, so event indexes can be used directly on it.
    /// </summary>
    public class MultiSheetVM : BaseVM
    {
        /// <summary>
        /// Replaced, never edited in place, by RebuildFileVM; every other handler reads sheets
        /// through it.
        /// </summary>
        private FileVM m_current_fileVM = null;
        /// <summary>
        /// Holds exactly the sheets whose IsSelected is true, maintained only by
        /// OnSheetSelectedChanged; it is exposed untyped as SheetSelection.
        /// </summary>
        private ObservableCollection<SheetVM> m_sheet_selection = new ObservableCollection<SheetVM>();

        private bool m_is_thumbnail = false;
        /// <summary>
        /// Starts true, so the file entry rather than a sheet counts as selected until a sheet
        /// becomes selected.
        /// </summary>
        private bool m_file_item_selected = true;

        private DelegateCommand<object> m_merge_command;
        private DelegateCommand<object> m_append_command;
        private DelegateCommand<object> m_rename_command;
        private DelegateCommand<object> m_delete_command;
        private DelegateCommand<object> m_prepare_selected_command;
        private DelegateCommand<object> m_prepare_all_command;
        private DelegateCommand<object> m_print_delegate_command;
        private DelegateCommand<object> m_set_active_command;

        /// <summary>
        /// Shared application commands looked up by ID in the constructor; InsertCommand exposes
        /// the first directly, while PrintCommand wraps the second with a selection rule.
        /// </summary>
        private LogicalToggleCommandVM m_insert_command;
        private LogicalToggleCommandVM m_print_command;

        private DelegateCommand<object> m_select_file_item;

        public MultiSheetVM() : base("MultiSheetVM")
        {
            // Subscribed before RebuildFileVM so that no document change is missed; DisposeManaged
            // removes this subscription again.
            Application.MainDocument.DocumentInfo.Changed += OnDocumentChanged;

            m_insert_command = LogicalCommandVMManager.GetToggleCommand("InsertSheetCommand.Pelvotor");
            m_print_command = LogicalCommandVMManager.GetToggleCommand("RoamerGUI_FILE_PRINT");

            RebuildFileVM();
        }

        #region Commands

        public ICommand SelectFileItem
        {
            get
            {
                if (m_select_file_item == null)
                {
                    // Deselects every selected sheet and then marks the file entry as selected.
                    m_select_file_item = new DelegateCommand<object>(o =>
                    {
                        if (SheetSelection.Count > 0)
                        {
                            // Works on a copy of the selection, so the loop is unaffected if
                            // deselecting a sheet removes it from SheetSelection, as
                            // OnSheetSelectedChanged does.
                            Array selected_sheets = Array.CreateInstance(typeof(SheetVM), SheetSelection.Count);
                            SheetSelection.CopyTo(selected_sheets, 0);
                            foreach (SheetVM v in selected_sheets)
                            {
                                v.IsSelected = false;
                            }
                        }
                        FileItemSelected = true;
                    });
                }
                return m_select_file_item;
            }
        }

        public DelegateCommand<object> SetActiveCommand
        {
            get
            {
                if (m_set_active_command == null)
                {
                    // Enabled only when exactly one sheet is selected and that sheet is not
                    // already the active one.
                    m_set_active_command = new DelegateCommand<object>(o =>
                    {
                        TrySetActiveSheet();
                    }, o =>
                    {
                        return SingleSheetSelected && !SelectedCurrentSheet();
                    });
                }
                return m_set_active_command;
            }
        }

        public DelegateCommand<object> AppendCommand
        {
            get
            {
                if (m_append_command == null)
                {
                    // Append and Merge share one method; the flag picks which document call is
                    // made for each matching sheet.
                    m_append_command = new DelegateCommand<object>(o => AppendOrMergeIntoCurrentSheet(true));
                }
                return m_append_command;
            }
        }

        public DelegateCommand<object> MergeCommand
        {
            get
            {
                if (m_merge_command == null)
                {
                    m_merge_command = new DelegateCommand<object>(o => AppendOrMergeIntoCurrentSheet(false));
                }
                return m_merge_command;
            }
        }

        public DelegateCommand<object> RenameCommand
        {
            get
            {
                if (m_rename_command == null)
                {
                    m_rename_command = new DelegateCommand<object>(o => OnRename());
                }
                return m_rename_command;
            }
        }

        public DelegateCommand<object> DeleteCommand
        {
            get
            {
                if (m_delete_command == null)
                {
                    // Disabled whenever any selected sheet is the active one, so the active sheet
                    // can never be removed through this command.
                    m_delete_command = new DelegateCommand<object>(o => DeleteSelectedSheets(), o => !SelectedCurrentSheet());
                }
                return m_delete_command;
            }
        }

        public DelegateCommand<object> PrepareSelectedCommand
        {
            get
            {
                if (m_prepare_selected_command == null)
                {
                    // Both prepare commands are enabled only while at least one sheet in their
                    // scope is still unloaded; PrepareSheets raises their can-execute change when
                    // it finishes.
                    m_prepare_selected_command = new DelegateCommand<object>(o => PrepareSheets(true),
                        o => HasUnConvertSheets(true));
                }
                return m_prepare_selected_command;
            }
        }

        public DelegateCommand<object> PrepareAllCommand
        {
            get
            {
                if (m_prepare_all_command == null)
                {
                    m_prepare_all_command = new DelegateCommand<object>(o => PrepareSheets(false),
                        o => HasUnConvertSheets(false));
                }
                return m_prepare_all_command;
            }
        }

        public DelegateCommand<object> InsertCommand { get { return m_insert_command.Command; } }

        public DelegateCommand<object> PrintCommand
        {
            get
            {
                if (m_print_delegate_command == null)
                {
                    // Forwards to the shared print command, passing that command's view model as
                    // the parameter.
                    m_print_delegate_command = new DelegateCommand<object>(o =>
                    {
                        if (m_print_command.Command != null)
                        {
                            m_print_command.Command.Execute(m_print_command);
                        }
                    }, o =>
                    {
                        if (m_print_command.Command == null)
                        {
                            return false;
                        }
                        if (SheetSelection.Count == 0)
                        {
                            return m_print_command.Command.CanExecute(m_print_command);
                        }
                        return SingleSheetSelected && SelectedCurrentSheet() &&
                            m_print_command.Command.CanExecute(m_print_command);
                    });
                }
                return m_print_delegate_command;
            }
        }

        /// <summary>
        /// Asks the document to activate the first selected sheet; the selection change that
        /// follows arrives through OnDocumentChanged.
        /// </summary>
        private void TrySetActiveSheet()
        {
            if (SheetSelection != null && SheetSelection.Count > 0)
            {
                SheetVM svm = SheetSelection[0] as SheetVM;
                // A sheet in rename mode is not activated, so an in-progress name edit is left
                // alone.
                if (svm == null || svm.IsRenaming)
                {
                    return;
                }

                Application.MainDocument.TrySetActiveSheet(svm.ID);
            }
        }

        /// <summary>
        /// Converts unloaded sheets, either the selected ones or all in the file, one at a time
        /// under a single cancellable progress operation.
        /// </summary>
        private void PrepareSheets(bool onlySelectedSheets)
        {
            // Conversion expects both cache read and cache write options to be on. Yes turns both
            // on, No carries on with the options unchanged, and Cancel aborts before anything is
            // converted.
            if (!LcUOption.GetBoolean("model.nwc.caching.read_enable") ||
                !LcUOption.GetBoolean("model.nwc.caching.write_enable"))
            {
                var dialogResult = NWMessageBox.Show(MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_NeedCacheOpen_Message"), DialogButtons.YesNoCancel);
                if (dialogResult == NWDialogResult.Yes)
                {
                    LcUOption.SetBoolean("model.nwc.caching.read_enable", true);
                    LcUOption.SetBoolean("model.nwc.caching.write_enable", true);
                }
                else if (dialogResult == NWDialogResult.Cancel)
                {
                    return;
                }
            }

            // Only sheets still marked unloaded are gathered; already loaded sheets are skipped.
            ObservableCollection<SheetVM> sheets_collection = new ObservableCollection<SheetVM>();

            if (onlySelectedSheets)
            {
                foreach (SheetVM v in m_sheet_selection)
                {
                    if (!v.IsUnloaded)
                    {
                        continue;
                    }
                    sheets_collection.Add(v);
                }
            }
            else if (m_current_fileVM != null)
            {
                foreach (SheetVM v in m_current_fileVM.SheetCollection)
                {
                    if (!v.IsUnloaded)
                    {
                        continue;
                    }
                    sheets_collection.Add(v);
                }
            }
            Progress progress = Application.BeginProgress(MultiSheetDockPane.MyPlugin.TryGetString(
                "MultiSheetSearchPane.Pelvotor.ConvertSheets"));
            int i = 0;
            foreach (SheetVM svm in sheets_collection)
            {
                // The fraction passed is one over the sheets still to go: with four sheets it is
                // 1/4, 1/3, 1/2 and then 1, so each step takes a larger share as the work left
                // shrinks.
                progress.BeginSubOperation(1.0 / (sheets_collection.Count - i), svm.Name);
                
                Application.MainDocument.TryConvertSheet(svm.ID);
                progress.EndSubOperation();
                // Cancellation is checked only after a sheet's conversion returns, so the sheet in
                // progress always completes before the loop stops.
                if (progress.IsCanceled)
                {
                    break;
                }
                ++i;
            }
            Application.EndProgress();
            // Conversion changes which sheets are unloaded, so both prepare commands re-evaluate
            // their enabled state.
            PrepareSelectedCommand.RaiseCanExecuteChanged();
            PrepareAllCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns true at the first unloaded sheet in scope; it returns false for an empty
        /// selection, or in whole-file mode when there is no FileVM.
        /// </summary>
        private bool HasUnConvertSheets(bool onlySelectedSheet)
        {
            if (onlySelectedSheet)
            {
                foreach (SheetVM v in m_sheet_selection)
                {
                    if (v.IsUnloaded)
                    {
                        return true;
                    }
                }
            }
            else if (m_current_fileVM != null)
            {
                foreach (SheetVM v in m_current_fileVM.SheetCollection)
                {
                    if (v.IsUnloaded)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every selected sheet from the document in a single transaction, unless the
        /// selection includes the active sheet.
        /// </summary>
        private void DeleteSelectedSheets()
        {
            if (SelectedCurrentSheet())
            {
                return;
            }

            // Snapshot of the selection taken before the document is edited, because the removals
            // raise document change events while the loop runs.
            Collection<SheetVM> sheets_to_delete = new Collection<SheetVM>();
            foreach (SheetVM v in SheetSelection)
            {
                sheets_to_delete.Add(v);
            }
            DocumentInfo doc_info = Application.MainDocument.DocumentInfo as DocumentInfo;

            using (Transaction tran = Application.MainDocument.BeginTransaction(null))
            {
                foreach (SheetVM v in sheets_to_delete)
                {
                    // Each view model is mapped back to its document SheetInfo by ID, and that
                    // object is what gets removed.
                    Application.MainDocument.DocumentInfo.Remove(doc_info.FindSheet(v.ID));
                }
                tran.Commit();
            }
            // The removed sheets no longer exist, so the selection is emptied directly.
            SheetSelection.Clear();
        }

        /// <summary>
        /// True when any selected sheet is the active one; an empty selection gives false.
        /// </summary>
        private bool SelectedCurrentSheet()
        {
            if (SheetSelection.Count == 0)
            {
                return false;
            }
            foreach (SheetVM si in SheetSelection)
            {
                if (si.IsActive)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Properties

        public FileVM FileVM
        {
            get
            {
                return m_current_fileVM;
            }
            // Notifies only on a real change of instance; RebuildFileVM sets it to null first and
            // then to the new instance, so both steps notify.
            private set
            {
                if (m_current_fileVM != value)
                {
                    m_current_fileVM = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => FileVM));
                }
            }
        }

        public string ListImage
        {
            get
            {
                string image_location;
                // Each yields the found image path, or null when the image cannot be located.
                return ImageUtils.FindImage("multi-sheet_list_view.png", out image_location) ? image_location : null;
            }
        }

        public string ThumbnailImage
        {
            get
            {
                string image_location;
                return ImageUtils.FindImage("multi-sheet_thumbnail_view.png", out image_location) ? image_location : null;
            }
        }

        /// <summary>
        /// IsThumbnail and IsList are two views of one field, so each setter notifies both names.
        /// Setting IsList to true, for example, sets the field to false and raises both.
        /// </summary>
        public bool IsThumbnail
        {
            get
            {
                return m_is_thumbnail;
            }
            set
            {
                m_is_thumbnail = value;
                OnPropertyChanged(PropertyUtils.GetName(() => IsThumbnail));
                OnPropertyChanged(PropertyUtils.GetName(() => IsList));
            }
        }

        public bool IsList
        {
            get
            {
                return !m_is_thumbnail;
            }
            set
            {
                m_is_thumbnail = !value;
                OnPropertyChanged(PropertyUtils.GetName(() => IsList));
                OnPropertyChanged(PropertyUtils.GetName(() => IsThumbnail));
            }
        }

        public IList SheetSelection
        {
            get
            {
                return m_sheet_selection;
            }
        }

        public SheetVM SingleSelectedSheet
        {
            get
            {
                if (m_sheet_selection.Count == 1)
                {
                    return m_sheet_selection[0];
                }
                return null;
            }
        }

        public bool FileItemSelected
        {
            get
            {
                return m_file_item_selected;
            }
            // ShowProperties and NotSingleSelected are derived from this flag, so their
            // notifications go out with it.
            set
            {
                if (value != m_file_item_selected)
                {
                    m_file_item_selected = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => FileItemSelected));
                    OnPropertyChanged(PropertyUtils.GetName(() => ShowProperties));
                    OnPropertyChanged(PropertyUtils.GetName(() => NotSingleSelected));
                }
            }
        }

        public bool SingleSheetSelected
        {
            get
            {
                return SheetSelection.Count == 1;
            }
        }

        /// <summary>
        /// True when zero or two or more sheets are selected and the file entry is not; with three
        /// sheets selected it is true.
        /// </summary>
        public bool NotSingleSelected
        {
            get
            {
                return !SingleSheetSelected && !FileItemSelected;
            }
        }

        public bool HasSelectedSheet
        {
            get
            {
                return SheetSelection.Count > 0;
            }
        }

        /// <summary>
        /// EditCommandsVisible and InsertMenuItemVisible never hold together: one needs a
        /// selection, the other needs none, and both need the edit license.
        /// </summary>
        public bool EditCommandsVisible
        {
            get
            {
                return SheetSelection.Count > 0 && IsEditEnabled;
            }
        }

        public bool IsEditEnabled
        {
            get
            {
                // The license is queried on every read, not cached.
                return LcUSession.IsModuleLicensed("project_browser_edit");
            }
        }

        public bool InsertMenuItemVisible
        {
            get
            {
                return SheetSelection.Count == 0 && IsEditEnabled;
            }
        }

        public bool ShowProperties
        {
            get
            {
                // Properties are shown for a single selected sheet or for the file entry.
                return !NotSingleSelected;
            }
        }

        public string NotSingleSelectionString
        {
            get
            {
                var count = SheetSelection.Count;
                string not_single_tips = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_Multi_Selection");
                // The localized template is filled with the selection count, so three selected
                // sheets put 3 into the text.
                not_single_tips = string.Format(not_single_tips, count);
                return not_single_tips;
            }
        }

        public string AppendContextMenu
        {
            get
            {
                // Null when there is no current sheet; string.Format then inserts an empty string
                // into the menu text.
                string cur_type_string = GetTypeStringOfCurSheet();
                string append_context_menu = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_Append_ContextMenu");
                append_context_menu = string.Format(append_context_menu, cur_type_string);
                return append_context_menu;
            }
        }

        public string MergeContextMenu
        {
            get
            {
                string cur_type_string = GetTypeStringOfCurSheet();
                string merge_context_menu = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_Merge_ContextMenu");
                merge_context_menu = string.Format(merge_context_menu, cur_type_string);
                return merge_context_menu;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Unhooks both event subscriptions so that the document and FileVM no longer call into
        /// this view model after disposal.
        /// </summary>
        protected override void DisposeManaged()
        {
            base.DisposeManaged();

            if (Application.MainDocument != null && Application.MainDocument.DocumentInfo != null)
            {
                Application.MainDocument.DocumentInfo.Changed -= OnDocumentChanged;
            }
            if (FileVM != null)
            {
                FileVM.SheetSelectedChanged -= OnSheetSelectedChanged;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Mirrors document changes into FileVM.SheetCollection, relying on the collection's
        /// indexes matching the document's sheet indexes.
        /// </summary>
        private void OnDocumentChanged(object sender, SavedItemChangedEventArgs args)
        {
            switch (args.Action)
            {
                case SavedItemChangedAction.Change:
                    {
                        SavedItemParts edited_parts = args.EditedParts;
                        // Handles an active-sheet change. Both indexes are looked up in the live
                        // document info from the IDs carried by the old and new items.
                        if ((edited_parts & SavedItemParts.CurrentSheetId) == SavedItemParts.CurrentSheetId)
                        {
                            DocumentInfo doc_info = Application.MainDocument.DocumentInfo as DocumentInfo;
                            int new_index = doc_info.IndexOfSheetId((args.NewItem as DocumentInfo).CurrentSheetId);
                            int old_index = doc_info.IndexOfSheetId((args.OldItem as DocumentInfo).CurrentSheetId);

                            ObservableCollection<SheetVM> collection = FileVM.SheetCollection;
                            // The old index is range-checked, so an old sheet that cannot be found
                            // in the collection is skipped rather than cleared.
                            if (SheetVMIndexInRange(old_index))
                            {
                                collection[old_index].IsActive = false;
                            }
                            collection[new_index].IsActive = true;
                            // The newly active sheet is marked loaded as well as active, and
                            // Delete re-evaluates because its rule depends on which sheet is
                            // active.
                            collection[new_index].IsUnloaded = false;
                            DeleteCommand.RaiseCanExecuteChanged();
                        }
                        else if (edited_parts == SavedItemParts.DisplayName)
                        {
                            string name = args.NewItem.DisplayName;
                            if (string.IsNullOrWhiteSpace(name))
                            {
                                return;
                            }
                            int index = args.NewIndex;
                            ObservableCollection<SheetVM> collection = FileVM.SheetCollection;
                            collection[index].SetName(name);
                        }
                        break;
                    }
                case SavedItemChangedAction.Move:
                    {
                        int oldIndex = args.OldIndex;
                        int newIndex = args.NewIndex;
                        ObservableCollection<SheetVM> collection = m_current_fileVM.SheetCollection;
                        // Applies the same move as the document, keeping the two orders aligned.
                        collection.Move(oldIndex, newIndex);
                        break;
                    }
                case SavedItemChangedAction.Add:
                    {
                        int newIndex = args.NewIndex;
                        SheetInfo new_item = args.NewItem as SheetInfo;
                        // A view model is created for the new sheet and inserted at the document's
                        // index.
                        SheetVM svm = new SheetVM(new_item);
                        FileVM.SheetCollection.Insert(newIndex, svm);
                        break;
                    }
                case SavedItemChangedAction.Remove:
                    {
                        FileVM.SheetCollection.Remove(FileVM.SheetCollection[args.OldIndex]);
                        break;
                    }
                case SavedItemChangedAction.Replace:
                // Replace and InternalReload discard the whole view model tree and rebuild it from
                // the document.
                case SavedItemChangedAction.InternalReload:
                    {
                        RebuildFileVM();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // Every handled change can alter which sheets are unloaded or active, so these two
            // commands re-evaluate afterwards.
            PrepareAllCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// True for 0 through Count - 1 of the current sheet collection; false for a negative index
        /// or when there is no FileVM.
        /// </summary>
        private bool SheetVMIndexInRange(int index)
        {
            if (index < 0)
            {
                return false;
            }
            if (FileVM == null || index > FileVM.SheetCollection.Count - 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releases and unhooks the previous FileVM, builds a new one from the document, and
        /// selects its active sheet.
        /// </summary>
        private void RebuildFileVM()
        {
            if (FileVM != null)
            {
                // The old collection is released and the handler removed before the reference is
                // dropped, so the old FileVM no longer feeds selection changes into this view
                // model.
                FileVM.ReleaseSheetCollection();
                FileVM.SheetSelectedChanged -= OnSheetSelectedChanged;
                FileVM = null;
            }
            DocumentInfo doc_info = Application.MainDocument.DocumentInfo as DocumentInfo;
            // If the document info is not a DocumentInfo, FileVM stays null.
            if (doc_info != null)
            {
                FileVM = new FileVM(doc_info);
                FileVM.SheetSelectedChanged += OnSheetSelectedChanged;

                foreach (SheetVM svm in FileVM.SheetCollection)
                {
                    // Only the first active sheet is selected; that selection reaches
                    // SheetSelection through OnSheetSelectedChanged.
                    if (svm.IsActive)
                    {
                        svm.IsSelected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps SheetSelection in step with each sheet's IsSelected and refreshes every property
        /// and command that depends on the selection.
        /// </summary>
        private void OnSheetSelectedChanged(object sender, EventArgs args)
        {
            SheetVM svm = sender as SheetVM;
            if (svm.IsSelected)
            {
                SheetSelection.Add(svm);
            }
            else
            {
                SheetSelection.Remove(svm);
            }
            // Selecting any sheet clears the file entry flag; an empty selection does not set it
            // back, which only SelectFileItem does.
            if (SheetSelection.Count > 0)
            {
                FileItemSelected = false;
            }

            OnPropertyChanged(PropertyUtils.GetName(() => HasSelectedSheet));
            OnPropertyChanged(PropertyUtils.GetName(() => InsertMenuItemVisible));
            OnPropertyChanged(PropertyUtils.GetName(() => EditCommandsVisible));
            OnPropertyChanged(PropertyUtils.GetName(() => SingleSheetSelected));
            OnPropertyChanged(PropertyUtils.GetName(() => NotSingleSelectionString));
            OnPropertyChanged(PropertyUtils.GetName(() => ShowProperties));
            OnPropertyChanged(PropertyUtils.GetName(() => NotSingleSelected));
            // SingleSelectedSheet is announced only when it actually refers to a sheet.
            if (SingleSheetSelected)
            {
                OnPropertyChanged(PropertyUtils.GetName(() => SingleSelectedSheet));
            }

            DeleteCommand.RaiseCanExecuteChanged();
            PrepareSelectedCommand.RaiseCanExecuteChanged();
            PrepareAllCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
            SetActiveCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Appends or merges each selected sheet whose type matches the current sheet's type;
        /// sheets of other types are skipped without notice.
        /// </summary>
        private void AppendOrMergeIntoCurrentSheet(bool is_append)
        {
            // When no selected sheet matches the current sheet's type, a warning is shown and
            // nothing is changed.
            if (!SelectionIncludeCurSheetType())
            {
                ShowAppendOrMergeWarning(is_append);
                return;
            }

            DocumentInfo doc_info = Application.MainDocument.DocumentInfo as DocumentInfo;
            foreach (SheetVM v in SheetSelection)
            {
                // The current sheet is looked up again for each selected sheet, and the view
                // model's Type is compared with it.
                if (v.Type == GetCurrentSheet().SheetType)
                {
                    SheetInfo sheet = doc_info.FindSheet(v.ID);
                    if (is_append)
                    {
                        Application.MainDocument.TryAppendSheet(sheet);
                    }
                    else
                    {
                        Application.MainDocument.TryMergeSheet(sheet);
                    }
                }
            }
        }

        /// <summary>
        /// True when the current sheet exists, the selection is non-empty, and at least one
        /// selected sheet's document type equals the current sheet's type.
        /// </summary>
        private bool SelectionIncludeCurSheetType()
        {
            var cur_sheet = GetCurrentSheet();
            if (cur_sheet == null || SheetSelection.Count == 0)
            {
                return false;
            }

            DocumentInfo doc_info = Application.MainDocument.DocumentInfo as DocumentInfo;
            foreach (SheetVM svm in SheetSelection)
            {
                var sheet = doc_info.FindSheet(svm.ID);
                if (sheet.SheetType == cur_sheet.SheetType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks one of four messages by operation and by whether the current sheet is a 2D sheet,
        /// then fills in its name. Appending while the current sheet is not 2D, for example, picks
        /// the 3D model append warning.
        /// </summary>
        private void ShowAppendOrMergeWarning(bool is_append)
        {
            SheetInfo cur_sheet = GetCurrentSheet();
            if (cur_sheet == null)
            {
                return;
            }

            string sheet_name = cur_sheet.DisplayName;
            string message;
            if (is_append)
            {
                if (cur_sheet.SheetType == SheetType.Sheet2D)
                {
                    message = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_2D_Sheet_Append_Warning");
                }
                else
                {
                    message = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_3D_Model_Append_Warning");
                }
            }
            else
            {
                if (cur_sheet.SheetType == SheetType.Sheet2D)
                {
                    message = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_2D_Sheet_Merge_Warning");
                }
                else
                {
                    message = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_3D_Model_Merge_Warning");
                }
            }
            message = string.Format(message, sheet_name);
            NWMessageBox.Show(message);
        }

        /// <summary>
        /// Resolves the document's current sheet ID to its SheetInfo, or returns null when the
        /// document info is not a DocumentInfo.
        /// </summary>
        private SheetInfo GetCurrentSheet()
        {
            DocumentInfo doc_info = Application.MainDocument.DocumentInfo as DocumentInfo;
            if (doc_info == null)
            {
                return null;
            }
            return doc_info.FindSheet(doc_info.CurrentSheetId);
        }

        /// <summary>
        /// Gives the localized Sheet word for a 2D current sheet and the Model word for any other
        /// type; returns null when there is no current sheet.
        /// </summary>
        private string GetTypeStringOfCurSheet()
        {
            SheetInfo cur_sheet = GetCurrentSheet();
            if (cur_sheet == null)
            {
                return null;
            }
            string type_string;
            if (cur_sheet.SheetType == SheetType.Sheet2D)
            {
                type_string = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_Sheet");
            }
            else
            {
                type_string = MultiSheetDockPane.MyPlugin.TryGetString("Multi_Sheet_Model");
            }
            return type_string;
        }

        /// <summary>
        /// Puts the first selected sheet into rename mode; while it is renaming, TrySetActiveSheet
        /// will not activate it.
        /// </summary>
        private void OnRename()
        {
            if (SheetSelection != null && SheetSelection.Count > 0)
            {
                SheetVM svm = SheetSelection[0] as SheetVM;
                svm.IsRenaming = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds a category, display name and value as strings; these can be set only from within the
    /// same assembly.
    /// </summary>
    public class SheetProperties
    {
        public SheetProperties()
        {
        }

        public string Category { get; internal set; }
        public string DisplayName { get; internal set; }
        public string Value { get; internal set; }
    }
}
