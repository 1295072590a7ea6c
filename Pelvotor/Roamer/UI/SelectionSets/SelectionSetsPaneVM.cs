/*
 * Backs a tree pane of saved selection and search sets and keeps the tree's selected items in step
 * with the document's current selection and current search, in both directions. Tree changes flow
 * from SelectedSavedItems_CollectionChanged through the deduplicating trigger to
 * SelectedItemsChanged and UpdateCurrentSelection, which writes the document inside a transaction.
 * Document changes come back through OnCurrentSelectionChanged and EnsureCurrentSelectionMatches.
 * Three Lockable flags stop each direction from echoing back into the other. Commands are created
 * lazily on first access, and those that change the document wrap the change in a transaction. A
 * comment helper follows the item in SelectedItem.
 */
using System;
using System.Collections.Generic ;
using System.Collections.ObjectModel ;
using System.Collections.Specialized ;
using System.IO ;
using System.Linq ;
using System.Windows.Input ;
using System.Text ;
using System.ComponentModel ;
using Autodesk.Pelvotor.Api ;
using Autodesk.Pelvotor.Api.DocumentParts ;
using Autodesk.Pelvotor.Api.Interop ;
using Autodesk.Pelvotor.Gui ;
using Autodesk.Pelvotor.Gui.Common.VM ;
using Autodesk.Pelvotor.Roamer.UI ;
using Autodesk.Pelvotor.Roamer.Interop ;
using Autodesk.Pelvotor.Gui.Common ;
using Autodesk.Pelvotor.Gui.Utilities ;
using Microsoft.Practices.Prism.Commands ;
using DropPosition = Syncfusion.UI.Xaml.TreeView.DropPosition ;
using Lockable = Autodesk.Pelvotor.Gui.Common.Lockable;
using DocumentCurrentSelection = Autodesk.Pelvotor.Api.Selection;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionSets
{
  using LcOpSelectionSetsElement = PelvoTor.clr.LcOpSelectionSetsElement;
  /// <summary>
  /// Supplies the generic saved-item tree with the selection-set specifics: the root group, index
  /// paths, item VMs and UIDs, and copy operations, all taken from or routed to
  /// MainDocument.SelectionSets.
  /// </summary>
  public class SelectionSetsPaneVM : SavedItemTreeVM<SetsItemVM>
  {
    /// <summary>
    /// The three document events are subscribed first. The two handlers are then called by hand, so
    /// command availability and tree selection start from the document's existing state rather than
    /// waiting for the first change. MakeRootVM runs last.
    /// </summary>
    public SelectionSetsPaneVM ()
      : base (true)
    {
      Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.Changed +=
        OnSelectionSetsChanged ;
      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed +=
        OnCurrentSelectionChanged ;
      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.Changed +=
        OnCurrentSearchChanged ;

      SelectionSetCommentFoundNotify.FoundComment += FoundCommentRaised ;
      m_comment_helper = new CurrentCommentHelper (SelectionSetCommentFoundNotify.CommentOwnerName) ;
      m_comment_helper.SaveCurrentComments += SaveCurrentSetCommentsRaised ;

      // Tree selection changes reach SelectedItemsChanged only through this object's Action event,
      // fired by Trigger. Its UpdateLock is what SelectedItemsChanged checks to decide whether it
      // may write the document.
      m_selection_changed = new LockableEventDeduplication ();
      m_selection_changed.Action += SelectedItemsChanged ;
      this.SelectedItems.CollectionChanged += SelectedSavedItems_CollectionChanged ;

      OnCurrentSelectionChanged (this, EventArgs.Empty) ;
      OnCurrentSearchChanged (this, EventArgs.Empty) ;

      MakeRootVM () ;
    }

    /// <summary>
    /// Undoes the constructor's subscriptions. The document and each of its parts are checked for
    /// null before unsubscribing, so disposal does not throw if any of them is null by then.
    /// </summary>
    protected override void DisposeManaged ()
    {
      base.DisposeManaged();

      m_comment_helper.SaveCurrentComments -= SaveCurrentSetCommentsRaised ;
      m_comment_helper.Dispose () ;
      m_comment_helper = null ;

      SelectionSetCommentFoundNotify.FoundComment -= FoundCommentRaised;

      if (Autodesk.Pelvotor.Api.Application.MainDocument != null)
      {
        if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection != null)
          Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Changed -=
            OnCurrentSelectionChanged;
        if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch != null)
          Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.Changed -=
            OnCurrentSearchChanged;
        if (Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets != null)
          Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.Changed -=
            OnSelectionSetsChanged;
      }
    }

    /// <summary>
    /// Read from the document on every access, not cached, so it always reflects the document's
    /// current set collection.
    /// </summary>
    public override GroupItem RootItem => Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.RootItem;

    public override Collection<Int32> CreateIndexPath (SavedItem item)
    {
      return Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.CreateIndexPath (item) ;
    }
    
    /// <summary>
    /// The item argument is not used here; a blank SetsItemVM is returned.
    /// </summary>
    protected override SetsItemVM MakeItem (SavedItem item)
    {
      return new SetsItemVM () ;
    }
    
    public override SavedItemUID MakeUID (SavedItem item)
    {
      return new SetsItemUID (item) ;
    }
    
    /// <summary>
    /// Copies go through the document, so the tree sees them only when SelectionSets.Changed
    /// reaches OnSelectionSetsChanged.
    /// </summary>
    public override void AddCopy (SavedItem item)
    {
      Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.AddCopy (item) ;
    }
    
    public override void InsertCopy (GroupItem parent, Int32 index, SavedItem item)
    {
      Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.InsertCopy (parent, index, item) ;
    }

    /// <summary>
    /// Temporarily makes vm_item the only selected item, so UpdateCurrentSelection(null) puts just
    /// that set into the current selection while ReceiveCMData runs. The previous tree selection is
    /// then restored. Example: with A and B selected and data dropped on C, the tree goes [A,B] to
    /// [C] to [A,B]. Each re-Add raises CollectionChanged again, so the restored selection also
    /// goes through the normal tree-to-document path.
    /// </summary>
    internal void ApplyMaterial (SavedItemRep<SetsItemVM> vm_item, Object data)
    {
      // Snapshot into a separate list first, because Clear on the next line empties the live
      // collection.
      List<Object> current = SelectedItems.ToList<Object>();

      SelectedItems.Clear();
      SelectedItems.Add(vm_item);

      UpdateCurrentSelection(null);

      ReceiveCMData(data);

      SelectedItems.Clear();
      foreach (Object c in current)
      {
        SelectedItems.Add(c);
      }
    }

    /// <summary>
    /// Accepts only a MemoryStream; any other object gives null and the method does nothing. The
    /// using block disposes the stream afterwards, so the caller's data object cannot be read
    /// again.
    /// </summary>
    private void ReceiveCMData(Object data)
    {
      using (Stream stream = data as MemoryStream)
      {
        if (stream != null)
        {
          // Rewinds first so the read starts at byte 0 whatever position the stream was left at.
          stream.Seek(0, SeekOrigin.Begin);

          Byte[] buffer = new Byte[stream.Length];
          stream.Read(buffer, 0, (Int32)stream.Length);
          System.Convert.ToString(buffer);
          // Encoding.Unicode is UTF-16 little-endian, so a buffer of 2n bytes decodes to n
          // characters.
          String data_s = Encoding.Unicode.GetString(buffer);

          // get material manager and set the current material
          LcReMaterialManager manager = LcReMaterialManager.Instance();

          manager.DropReceiveData(data_s);
        }
      }
    }

    /// <summary>
    /// Picks one of three routes. With Ctrl held, the added and removed items are applied to the
    /// current selection incrementally, and the trigger then fires under UpdateLock so
    /// SelectedItemsChanged does not also do a full rewrite. When either selection lock is held,
    /// the change came from the document or from a tree rebuild, so the trigger fires under
    /// UpdateLock and only commands refresh. Otherwise the trigger fires plainly and
    /// SelectedItemsChanged rewrites the current selection from the whole tree selection.
    /// </summary>
    private void SelectedSavedItems_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      // Don't update the CurrentSelection if the CurrentSelection is being changed - 
      // otherwise the current selection never gets modified (with search sets) or will 
      // result in constantly resetting the selected items
      if (e != null && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        // What button was pressed when the selection changed? Multiple selection?
        UpdateCurrentSelection(e);
        using (m_selection_changed.UpdateLock.Lock())
        {
          m_selection_changed.Trigger(sender, e);
        }
      }
      else if (m_changing_cur_selection.IsLocked || m_disable_updating_cur_selection.IsLocked)
      {
        using (m_selection_changed.UpdateLock.Lock())
        {
          m_selection_changed.Trigger(sender, e);
        }
      }
      else
        m_selection_changed.Trigger(sender, e);
    }

    /// <summary>
    /// Command availability is refreshed on every change. The document write is skipped during
    /// inline editing and whenever the trigger was raised with UpdateLock held.
    /// </summary>
    private void SelectedItemsChanged(Object sender, EventArgs e)
    {
      RefreshCommands();

      if (!IsEditing && !m_selection_changed.UpdateLock.IsLocked)
      {
        UpdateCurrentSelection(null);
      }
    }

    /// <summary>
    /// Makes each bound control re-query CanExecute. Reading each property also creates its command
    /// if it does not exist yet.
    /// </summary>
    private void RefreshCommands()
    {
      Update.RaiseCanExecuteChanged ();
      Duplicate.RaiseCanExecuteChanged ();
      Delete.RaiseCanExecuteChanged ();
      CopyName.RaiseCanExecuteChanged ();
      Rename.RaiseCanExecuteChanged ();
      Hide.RaiseCanExecuteChanged ();
      Show.RaiseCanExecuteChanged ();
      AddComment.RaiseCanExecuteChanged ();
      SaveSelection.RaiseCanExecuteChanged () ;
      SaveSearch.RaiseCanExecuteChanged () ;
      NewFolder.RaiseCanExecuteChanged () ;
      Sort.RaiseCanExecuteChanged () ;
    }

    // The argument e may be null - it is when called from other places in this file
    // because the new items can be used instead to get the current item.
    private void UpdateCurrentSelection (NotifyCollectionChangedEventArgs e)
    {
      // Don't fire if already updating from current selection, or current selection is being updated externally
      if (m_changing_cur_selection.IsLocked || m_disable_updating_cur_selection.IsLocked)
        return;
      // While this lock is held, UpdateFromCurrentSelection skips EnsureCurrentSelectionMatches,
      // so the tree is not rebuilt from a selection this method has just written.
      using (m_changing_cur_selection.Lock()) // Protect current selection functionality
      {
        // The selection write and the search write below fall inside one transaction, so a single
        // undo reverts both.
        using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(UIStrings.SelectionSetsSetCurrentSelection)) // Allow to undo current selection changes
        {
          Autodesk.Pelvotor.Api.Application.BeginProgress () ; // This may become long-running
          
          DocumentCurrentSelection current_selection = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection ;
          
          List<Search> searches = null ;
          
          // Handle changes to current selection
          if (e != null && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
          {
            // Only alter selection for items added or removed (regardless of exclusive flag)
            ApplyChangeToCurrentSelection (
              ObtainSelection (e.NewItems?.Cast<SavedItemRep<SetsItemVM>> ()),
              ObtainSelection (e.OldItems?.Cast<SavedItemRep<SetsItemVM>> ())) ;
          }
          else // New items only selected
          {
            // Full rewrite: the tree selection, minus sets inside selected groups, becomes the
            // list of sources. The document is written only when its sources differ. Example:
            // selecting group G and its child set S yields one source, for G.
            if (SelectedItems.Any()) // But something is selected
            {
              SelectionSourceCollection sources = new SelectionSourceCollection () ;
              sources.CopyFrom (ObtainSelection (SelectedSavedItems));
              if (!current_selection.Value.HasSelectionSources || !current_selection.Value.SelectionSources.ValueEquals (sources))
                current_selection.CopyFrom (sources) ;
            }
            else if (!current_selection.IsEmpty) // Reset, nothing remains
            {
              // Cleared only when not already empty, so an empty tree selection over an empty
              // document selection writes nothing.
              current_selection.Clear () ;
            }
          }
          
          // Searches should replace the current search if everything selected is a search
          if (ObtainSearches (SelectedSavedItems, out searches))
          {
            // Find the merged version of them
            Boolean success = true ;
            // ObtainSearches returned true, so there is at least one search and every selected
            // item is a search set. Merging starts from a copy of the first, so the stored
            // searches are not changed. Example: with [A,B,C], A is copied, then B and C are
            // merged in turn. If B fails, C is never tried and the current search is left as it
            // was.
            Search merged = new Search (searches [0]) ;
            for (Int32 i = 1; i < searches.Count; i++)
            {
              success = merged.TryMerge (searches [i]) ;
              if (!success)
                break ;
            }
            
            // If successfully merged, can display
            if (success)
              Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CopyFrom (merged) ;
          }
          
          tr.Commit () ;
          
          Autodesk.Pelvotor.Api.Application.EndProgress () ;
        }
      }
    }

    private void OnCurrentSelectionChanged (Object sender, EventArgs e)
    {
      UpdateFromCurrentSelection();
    }

    /// <summary>
    /// Matching is skipped when the change came from UpdateCurrentSelection, but SaveSelection and
    /// Update are refreshed either way, since both depend on whether the current selection is
    /// empty.
    /// </summary>
    private void UpdateFromCurrentSelection()
    {
      if (!m_changing_cur_selection.IsLocked) // Don't fire if already updating from current selection
      {
        using (m_changing_cur_selection.Lock()) // Protect current selection functionality
        {
          EnsureCurrentSelectionMatches();
        }
      }
      SaveSelection.RaiseCanExecuteChanged () ;
      Update.RaiseCanExecuteChanged () ;
    }

    private void OnCurrentSearchChanged (Object sender, EventArgs e)
    {
      SaveSearch.RaiseCanExecuteChanged () ;
      Update.RaiseCanExecuteChanged () ;
    }

    /// <summary>
    /// Each source in the current selection that resolves to a set with a VM counts as a match.
    /// Matches not yet selected are added, and selected items with no match are removed. Example:
    /// tree {A,B}, sources {B,C} gives to_add {C} and to_remove {A}. A selection of model items
    /// with no sources matches nothing, so the whole tree selection is cleared. This runs under
    /// m_changing_cur_selection, so the resulting CollectionChanged events do not write back.
    /// </summary>
    private void EnsureCurrentSelectionMatches ()
    {
      // The current selection can have added or removed some objects - ensure they are correct
      HashSet<SavedItemRep<SetsItemVM>> matches = new HashSet<SavedItemRep<SetsItemVM>>();
      HashSet<SavedItemRep<SetsItemVM>> to_add = new HashSet<SavedItemRep<SetsItemVM>>();
      HashSet<SavedItemRep<SetsItemVM>> to_remove = new HashSet<SavedItemRep<SetsItemVM>>();
      Selection current_selection = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Value;
      if (current_selection.HasSelectionSources)
      {
        foreach (SelectionSource source in current_selection.SelectionSources)
        {
          SavedItem selection_set_match = Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.ResolveSelectionSource (source) ;
          if (selection_set_match != null)
          {
            SavedItemRep<SetsItemVM> sis_vm = null ;
            TryGetVM (selection_set_match, out sis_vm) ;
            if (sis_vm != null)
            {
              if (!SelectedSavedItems.Contains (sis_vm))
              {
                to_add.Add (sis_vm);
              }
              matches.Add (sis_vm);
            }
          }
        }
      }
      // Determine the VMs that are selected but don't correspond with the current selection object
      foreach (SavedItemRep<SetsItemVM> item_vm in SelectedSavedItems)
      {
        if (!matches.Contains (item_vm))
          to_remove.Add (item_vm);
      }
      // When nothing is added and every selected item must go, one Clear replaces a Remove per
      // item; an empty tree also ends here.
      if (!to_add.Any() && to_remove.Count == SelectedItems.Count) // Everything selected needs to be unselected
      {
        SelectedItems.Clear();
        return;
      }
      foreach (SavedItemRep<SetsItemVM> add in to_add)
      {
        SelectedItems.Add (add);
      }
      foreach (SavedItemRep<SetsItemVM> remove in to_remove)
      {
        SelectedItems.Remove (remove);
      }
      // Only newly added items are handed to the view to be brought into view; items that were
      // already selected are not.
      foreach (SavedItemRep<SetsItemVM> added in to_add) // The added ones have been selected
      {
        RaiseEnsureVisible (added) ;
      }
    }

    #region Data and commands

    /// <summary>
    /// While true, SelectedItemsChanged does not push tree selection to the document and AddComment
    /// is disabled. PropertyChanged is raised only when the value actually changes.
    /// </summary>
    public Boolean IsEditing
    {
      get { return m_is_editing ; }
      set
      {
        if (m_is_editing != value)
        {
          m_is_editing = value;
          OnPropertyChanged ("IsEditing");
        }
      }
    }

    /// <summary>
    /// Lets other code hold the same lock; while it is held, tree selection changes do not reach
    /// the document's current selection.
    /// </summary>
    public Lockable DisableUpdatingCurrentSelection
    {
      get { return m_disable_updating_cur_selection ; }
    }

    /// <summary>
    /// The base class applies the document change with updating disabled, so selection churn from
    /// rebuilding VMs cannot overwrite the current selection. A selected set whose comments were
    /// edited is remembered, so it can be re-selected after the resync below.
    /// </summary>
    private void OnSelectionSetsChanged (Object sender, SavedItemChangedEventArgs e)
    {
      using (m_disable_updating_cur_selection.Lock())
      {
        OnSavedItemChanged(e);
      }

      // Make sure the current comment is consistent with whatever was selected
      SavedItemRep<SetsItemVM> comment_update = null ;

      SavedItemRep<SetsItemVM> vm_item = null ;
      // Equality, not a flag test, so only an edit that touched comments alone qualifies.
      if (e.Action == SavedItemChangedAction.Edited
        && e.EditedParts == SavedItemParts.Comments
        && TryGetVM (e.NewItem, out vm_item)
        && SelectedSavedItems.Contains (vm_item))
      { // Need to change the comment display for this save point
        comment_update = vm_item ;
      }

      // Update the collection of selected items - may already be in sync because of NWCCore selecting
      // item when a comment is updated
      if (!m_comment_edit.IsLocked)
      {
        UpdateFromCurrentSelection();
      }

      // Restores the commented set if the resync dropped it. For instance, when the current
      // selection has no sources, EnsureCurrentSelectionMatches clears the whole tree selection.
      if (comment_update != null && !SelectedSavedItems.Contains(comment_update))
      {
        SelectedItems.Add(comment_update);
      }

      // Sort's availability depends on whether the root has children, which any set change can
      // alter.
      Sort.RaiseCanExecuteChanged ();
    }

    #region Comment functionality

    /// <summary>
    /// Setting a new value repoints the comment helper before PropertyChanged is raised. Null, or
    /// any value that is not a SavedItemRep&lt;SetsItemVM&gt;, clears the current comment item.
    /// </summary>
    public override Object SelectedItem
    {
      get { return m_selected_item; }
      set
      {
        if (value != m_selected_item)
        {
          m_selected_item = value;
          UpdateCurrentComment (m_selected_item as SavedItemRep<SetsItemVM>) ;
          OnPropertyChanged ("SelectedItem");
        }
      }
    }

    /// <summary>
    /// Writes the edited comments to m_current_comment_item under m_comment_edit.
    /// OnSelectionSetsChanged, raised by this edit, then skips UpdateFromCurrentSelection.
    /// </summary>
    private void SaveCurrentSetCommentsRaised (Object sender, SaveCurrentCommentsArgs e)
    {
      using (m_comment_edit.Lock ())
      { // To ensure that the modification to the different selection doesn't trigger selecting in the tree
        // and causing commands to update (in turn causing saving comments again)
        Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.EditComments (m_current_comment_item.ResolvedSavedItem, e.Comments);
      }
    }

    /// <summary>
    /// Makes the set holding the found comment the only selection, so it also flows to the current
    /// selection through the normal path. The helper is then pointed at the exact comment by index,
    /// and the set is brought into view.
    /// </summary>
    public void FoundCommentRaised(Object sender, SelectionSetsFoundCommentNotifyEventArgs e)
    {
      // Add the item for the found comment to the selected objects
      SavedItemRep<SetsItemVM> vm_item = GetVM (e.Item) ;
      SelectedItems.Clear();
      SelectedItems.Add(vm_item);

      m_comment_helper.SetCurrentItem(e.Item, e.Index);

      RaiseEnsureVisible (vm_item) ;
    }

    /// <summary>
    /// The helper is repointed only when the VM differs, so re-selecting the same set leaves it
    /// where it is. A null VM, or one whose saved item no longer resolves, clears it. AddComment's
    /// availability depends on m_current_comment_item, so it is refreshed each time.
    /// </summary>
    private void UpdateCurrentComment (SavedItemRep<SetsItemVM> cur_vm)
    {
      if (cur_vm != null && cur_vm.ResolvedSavedItem != null)
      {
        if (m_current_comment_item != cur_vm)
        {
          m_current_comment_item = cur_vm ;
          m_comment_helper.SetCurrentItem (cur_vm.ResolvedSavedItem);
        }
      }
      else
      {
        m_current_comment_item = null;
        m_comment_helper.ClearCurrentItem();
      }
      AddComment.RaiseCanExecuteChanged ();
    }

    #endregion
    #region Commands

    /// <summary>
    /// Enabled only with exactly one selected item, and only if it is a selection set while the
    /// current selection is non-empty, or a search set while the current search is not clear; any
    /// other set type is never enabled. Execution is left to the item's own VM.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> Update
    {
      get
      {
        if (m_update == null)
        {
          m_update =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                vm_item.Impl.UpdateFromSelection();
              },
              vm_item =>
              {
                return (SelectedSavedItems.Exactly (1) && 
                       ((vm_item.Impl.SetsType == SetsItemVMType.Selection && !Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.IsEmpty) ||
                        (vm_item.Impl.SetsType == SetsItemVMType.Search && 
                          !Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.IsClear))
                        ) ;
              }
            ) ;
        }
        
        return m_update;
      }
    }

    /// <summary>
    /// Acts on the selection plus the parameter item, dropping sets whose group is also included.
    /// Each copy gets a name unique within its parent and is inserted at the index the original
    /// holds. All copies form one undo step.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> Duplicate
    {
      get
      {
        if (m_duplicate == null)
        {
          m_duplicate =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.SelectionSetsDuplicate))
                {
                  foreach (SavedItem saved_item in SavedItemTreeVM<SetsItemVM>.RemoveIncludedChildren (SavedItemTreeVM<SetsItemVM>.GetSavedItems (ExpandSelection (vm_item))))
                  {
                    SavedItem copy = saved_item.CreateUniqueCopy ();
                    copy.MakeDisplayNameUnique (saved_item.Parent) ;
                    Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.InsertCopy (saved_item.Parent, saved_item.Parent.Children.IndexOf (saved_item), copy);
                  }
                  tr.Commit () ;
                }
              },
              vm_item =>
              {
                return vm_item != null || SelectedSavedItems.Any ();
              }
            ) ;
        }
        
        return m_duplicate;
      }
    }

    /// <summary>
    /// If the current selection refers to any set being removed, it is first rewritten from its
    /// SelectedItems, so it no longer holds sources that point at the removed sets. Each item is
    /// then removed from its own parent, all in one transaction.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> Delete
    {
      get
      {
        if (m_delete == null)
        {
          m_delete =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.Delete))
                {
                  // If a group is selected, remove any sets within that group also being removed
                  IList<SavedItem> saved_items = SavedItemTreeVM<SetsItemVM>.RemoveIncludedChildren (SavedItemTreeVM<SetsItemVM>.GetSavedItems (ExpandSelection (vm_item))) ;
                  // If current selection refers to any of the selection sources being deleted, clear the current selection
                  if (CurrentSelectionContainsOneOf (saved_items))
                    Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems);
                  foreach (SavedItem saved_item in saved_items)
                  {
                    Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.Remove (saved_item.Parent, saved_item);
                  }
                  tr.Commit ();
                }
              },
              vm_item =>
              {
                return vm_item != null || SelectedSavedItems.Any();
              }
            ) ;
        }
        
        return m_delete;
      }
    }

    /// <summary>
    /// Enabled with exactly one selected item, but copies the name of the command parameter.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> CopyName
    {
      get
      {
        if (m_copy_name == null)
        {
          m_copy_name =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                ClipboardUtils.SetText (vm_item.Name) ;
              },
              vm_item =>
              {
                return SelectedSavedItems.Exactly (1) ;
              }
            ) ;
        }
        
        return m_copy_name;
      }
    }

    public DelegateCommand<SavedItemRep<SetsItemVM>> Rename
    {
      get
      {
        if (m_rename_cmd == null)
        {
          m_rename_cmd =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                // For inline editing
                RaiseRename (vm_item, false) ;
              },
              vm_item =>
              {
                return SelectedSavedItems.Exactly (1) ;
              }
            ) ;
        }
        
        return m_rename_cmd;
      }
    }

    /// <summary>
    /// Model items from all targeted sets are collected into a HashSet, so an item shared by
    /// several sets is passed once, and they are hidden in a single call. Prism's single-argument
    /// DelegateCommand is always executable.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> Hide
    {
      get
      {
        if (m_hide == null)
        {
          m_hide =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.SelectionSetsHide))
                {
                  HashSet<ModelItem> model_items = new HashSet<ModelItem>(); // Avoid duplicates
                  foreach (SelectionSource selection_source in ObtainSelection (ExpandSelection (vm_item)))
                  {
                    ModelItemCollection set_items = selection_source.TryGetSelectedItems (Autodesk.Pelvotor.Api.Application.MainDocument);
                    if (set_items != null)
                    {
                      foreach (ModelItem model_item in set_items)
                        model_items.Add (model_item);
                    }
                  }
                  if (model_items.Count > 0)
                    Autodesk.Pelvotor.Api.Application.MainDocument.Models.SetHidden (model_items, true);
                  tr.Commit ();
                }
              }
            ) ;
        }
        
        return m_hide;
      }
    }

    /// <summary>
    /// Recursive work to carry out setting a whole tree inside a group becoming visible, as the roamer only sets the sets at the point in the tree
    /// </summary>
    private static void RecursiveMakeVisible (GroupItem parent)
    {
      // Depth-first: each nested group is finished before the next sibling. Children that are
      // neither a group nor a set are skipped.
      foreach (SavedItem item in parent.Children)
      {
        GroupItem group = item as GroupItem;
        SelectionSet set = item as SelectionSet;
        if (group != null)
        {
          RecursiveMakeVisible (group);
        }
        else if (set != null)
        {
          LcOpSelectionSetsElement.MakeVisible (Autodesk.Pelvotor.Api.Application.MainDocument.State, set);
        }
      }
    }

    /// <summary>
    /// Each source is resolved back to its saved item. Sets are made visible directly and groups
    /// are walked with RecursiveMakeVisible. Sources that resolve to neither are ignored.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> Show
    {
      get
      {
        if (m_show == null)
        {
          m_show =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.SelectionSetsUnhide))
                {
                  foreach (SelectionSource selection_source in ObtainSelection (ExpandSelection (vm_item)))
                  {
                    SavedItem saved_item = Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.ResolveSelectionSource (selection_source) ;
                    SelectionSet set = saved_item as SelectionSet ;
                    GroupItem current_group = saved_item as GroupItem ;
                    if (set != null)
                    {
                      LcOpSelectionSetsElement.MakeVisible (Autodesk.Pelvotor.Api.Application.MainDocument.State, set);
                    }
                    else if (current_group != null)
                    { // Has CMP method, but not .NET exposed
                      RecursiveMakeVisible (current_group);
                    }
                  }
                  tr.Commit ();
                }
              }
            ) ;
        }

        return m_show;
      }
    }

    /// <summary>
    /// A parameter item, when given, becomes the current comment item before the dialog opens.
    /// After the dialog closes, the captured item raises its change notification and the tree is
    /// resynced with the current selection. The command is enabled only when not editing, with
    /// exactly one selected item, and with either a parameter or a current comment item.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> AddComment
    {
      get
      {
        if (m_add_comment == null)
        {
          m_add_comment =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                if (vm_item != null)
                  UpdateCurrentComment (vm_item) ;

                SavedItemRep<SetsItemVM> update = m_current_comment_item ; // In case there is an update during the edit
                CommentUtils.DisplayAddCommentDialog ();
                update.TriggerSavedItemChanged ();

                UpdateFromCurrentSelection();
              },
              vm_item =>
              {
                return !m_is_editing && SelectedSavedItems.Exactly (1) && (vm_item != null || m_current_comment_item != null) ;
              }
            ) ;
        }
        
        return m_add_comment;
      }
    }

    /// <summary>
    /// Static so the same rule can be checked outside this pane.
    /// </summary>
    public static Boolean CanSaveSelection ()
    {
      return (!Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.IsEmpty) ;
    }
    
    /// <summary>
    /// The target is the parameter's item, else the sole selected item, else null. InsertItem then
    /// places a set built by MakeNewSavedSet from the current selection, in one transaction.
    /// </summary>
    public DelegateCommand<SavedItemRep<SetsItemVM>> SaveSelection
    {
      get
      {
        if (m_save_selection == null)
        {
          m_save_selection =
            new DelegateCommand<SavedItemRep<SetsItemVM>> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.SelectionSetsSaveSelection))
                {
                  SavedItem saved_item = null ;
                  if (vm_item != null)
                    saved_item = vm_item.ResolvedSavedItem ;
                  else if (SelectedItems.Exactly (1))
                    saved_item = SelectedSavedItems.First().ResolvedSavedItem ;
                  
                  InsertItem (saved_item, MakeNewSavedSet, false, true) ;
                  
                  tr.Commit () ;
                }
              },
              vm_item =>
              {
                return CanSaveSelection () ;
              }
            ) ;
        }
        
        return m_save_selection;
      }
    }

    /// <summary>
    /// Used for drops. The third InsertItem argument is true only for a drop above the target; a
    /// null item passes a null target.
    /// </summary>
    internal void AddSavedSelection (SavedItemRep<SetsItemVM> item, DropPosition drop_pos)
    {
      InsertItem (item?.ResolvedSavedItem, MakeNewSavedSet, drop_pos == DropPosition.DropAbove, true) ;
    }

    /// <summary>
    /// True only when the current search holds at least one condition.
    /// </summary>
    public static Boolean CanSaveSearch ()
    {
      return (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.ToSearch().SearchConditions.Count > 0) ;
    }
    
    /// <summary>
    /// The parameter is typed Object, so it is cast to the item VM before resolving; target choice
    /// otherwise matches SaveSelection.
    /// </summary>
    public DelegateCommand<Object> SaveSearch
    {
      get
      {
        if (m_save_search == null)
        {
          m_save_search =
            new DelegateCommand<Object> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.SelectionSetsSaveSearch))
                {
                  SavedItem saved_item = null ;
                  if (vm_item != null)
                    saved_item = (vm_item as SavedItemRep<SetsItemVM>).ResolvedSavedItem ;
                  else if (SelectedItems.Exactly (1))
                    saved_item = SelectedSavedItems.First().ResolvedSavedItem ;
                  
                  InsertItem (saved_item, MakeNewSavedSearch, false, true) ;
                  
                  tr.Commit () ;
                }
              },
              list =>
              {
                return CanSaveSearch () ;
              }
            ) ;
        }
        
        return m_save_search;
      }
    }

    /// <summary>
    /// Without a parameter, the sole selected item is used as the target only if it is a group; a
    /// selected set gives a null target. There is no can-execute rule, so the command is always
    /// enabled.
    /// </summary>
    public DelegateCommand<Object> NewFolder
    {
      get
      {
        if (m_new_folder == null)
        {
          m_new_folder =
            new DelegateCommand<Object> (
              vm_item =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.NewFolder))
                {
                  SavedItem saved_item = null ;
                  if (vm_item != null)
                    saved_item = (vm_item as SavedItemRep<SetsItemVM>).ResolvedSavedItem ;
                  else if (SelectedItems.Exactly (1) && SelectedSavedItems.First().IsGroup)
                    saved_item = SelectedSavedItems.First().ResolvedSavedItem ;
                  
                  InsertItem (saved_item, MakeNewFolder, false, true) ;
                  
                  tr.Commit () ;
                }
              }
            ) ;
        }
        
        return m_new_folder;
      }
    }

    /// <summary>
    /// Picks the folder to sort. A group parameter sorts that group and a set sorts its parent, but
    /// only if the node has children. With no parameter, the root is sorted. A sorted copy replaces
    /// the original at the same index in its parent, or for the root replaces the whole child list.
    /// Example: sorting a set inside folder F at index 1 of the root copies F, sorts it, and puts
    /// the copy back at index 1. A parent that is not a FolderItem gives null, and nothing changes.
    /// </summary>
    public DelegateCommand<Object> Sort
    {
      get
      {
        if (m_sort == null)
        {
          m_sort =
            new DelegateCommand<Object> (
              vm_obj =>
              {
                using (Transaction tr = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction (UIStrings.Sort))
                {
                  SavedItemRep<SetsItemVM> vm_item = vm_obj as SavedItemRep<SetsItemVM>;
                  FolderItem folder = null ;
                  if (vm_item != null)
                  {
                    SavedItemNodeVM<SetsItemVM> parent ;
                    if (vm_item.IsGroup)
                      parent = vm_item as SavedItemNodeVM<SetsItemVM>;
                    else
                      parent = vm_item.GetParent ();
                    if (parent != null && parent.Children.Any())
                      folder = parent.ResolvedSavedItem as FolderItem ;
                  }
                  else
                    folder = (FolderItem)RootItem ;
                  if (folder != null)
                  {
                    FolderItem copy = (FolderItem)folder.CreateCopy () ;
                    copy.Children.SortDescendantsAndSelf () ;
                    if (folder.Parent != null)
                    {
                      Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.ReplaceWithCopy (folder.Parent, folder.Parent.Children.IndexOf (folder), copy) ;
                    }
                    else
                    {
                      Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.CopyFrom (copy.Children) ;
                    }
                  }
                  tr.Commit () ;
                }
              },
              vm_item =>
              {
                return vm_item != null || Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.RootItem.Children.Count > 0 ;
              }
            ) ;
        }
        
        return m_sort;
      }
    }

    /// <summary>
    /// Looked up once by identifier on first access, then cached.
    /// </summary>
    public LogicalToggleCommandVM ImportSearchSets
    {
      get
      {
        if (m_import_search_sets == null)
        {
          m_import_search_sets = LogicalCommandVMManager.GetToggleCommand ("NativeExportPluginAdaptor_XmlSelectionSetsImportPlugin_Import.Pelvotor") ;
        }
        return m_import_search_sets ;
      }
    }
    
    public LogicalToggleCommandVM ImportPDSDisplaySets
    {
      get
      {
        if (m_import_pds_sets == null)
        {
          m_import_pds_sets = LogicalCommandVMManager.GetToggleCommand ("NativeExportPluginAdaptor_LcOdPdsDstImportPlugin_Import.Pelvotor") ;
        }
        return m_import_pds_sets ;
      }
    }
    
    public LogicalToggleCommandVM ExportSearchSets
    {
      get
      { // This does not allow export of visibility, only search - but only search is in the UI in NW
        if (m_export_search_sets == null)
        {
          m_export_search_sets = LogicalCommandVMManager.GetToggleCommand ("NativeExportPluginAdaptor_XmlSelectionSetsExportPlugin_Export.Pelvotor") ;
        }
        return m_export_search_sets;
      }
    }

    #endregion // Commands

    /// <summary>
    /// The selected items plus the parameter item, with duplicates removed. Example: selected {A,B}
    /// and parameter C gives {A,B,C}; parameter A gives {A,B}.
    /// </summary>
    private IEnumerable<SavedItemRep<SetsItemVM>> ExpandSelection (SavedItemRep<SetsItemVM> current_item)
    {
      List<SavedItemRep<SetsItemVM>> items = SelectedSavedItems.ToList();
      if (current_item != null)
      {
        items.Add (current_item) ;
      }
      return items.Distinct() ;
    }

    /// <summary>
    /// Lazy: nothing is resolved until enumerated. Null input yields nothing; this covers the null
    /// NewItems or OldItems that some collection-change actions carry. Sets inside included groups
    /// are dropped, and each remaining item yields one source.
    /// </summary>
    private static IEnumerable<SelectionSource> ObtainSelection (IEnumerable<SavedItemRep<SetsItemVM>> list_of_vms)
    {
      if (list_of_vms == null)
        yield break ;
      IList<SavedItem> saved_items = SavedItemTreeVM<SetsItemVM>.RemoveIncludedChildren (SavedItemTreeVM<SetsItemVM>.GetSavedItems (list_of_vms)) ;
      foreach (SavedItem saved_item in saved_items)
      {
        yield return Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.CreateSelectionSource (saved_item) ;
      }
    }

    /// <summary>
    /// Returns true only when every item is a selection set with a search and there is at least
    /// one. A folder or a plain set makes it return false with a null list; empty input returns
    /// false with an empty list.
    /// </summary>
    private static Boolean ObtainSearches (IEnumerable<SavedItemRep<SetsItemVM>> list_of_vms, out List<Search> searches)
    {
      List<SavedItem> saved_items = new List<SavedItem>(SavedItemTreeVM<SetsItemVM>.GetSavedItems (list_of_vms)) ;
      searches = new List<Search>();
      foreach (SavedItem item in saved_items)
      {
        SelectionSet set = item as SelectionSet;
        if (set != null && set.HasSearch)
          searches.Add (set.Search);
        else
        { // None or not all of the selected items are searches
          searches = null ;
          return false ;
        }
      }
      return (searches.Count > 0);
    }

    /// <summary>
    /// An empty or source-based current selection is edited as sources through ReconcileSources.
    /// Otherwise the selection is treated as model items, and each source is turned into its items.
    /// Removals run before additions, so an item in both a removed and an added set stays selected.
    /// Example: {m1,m2,m3}, removing a set with {m2} and adding one with {m4}, gives {m1,m3,m4}.
    /// </summary>
    private static void ApplyChangeToCurrentSelection (IEnumerable<SelectionSource> addition, IEnumerable<SelectionSource> removal)
    {
      if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.IsEmpty || Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Value.HasSelectionSources)
      {
        SelectionSourceCollection sources = new SelectionSourceCollection () ;
        sources.CopyFrom (ReconcileSources (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Value.SelectionSources, addition, removal));
        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom (sources) ;
      }
      else
      {
        ModelItemCollection items = new ModelItemCollection(Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Value.ExplicitSelection) ;
        foreach (SelectionSource source in removal)
        {
          ModelItemCollection removed_items = source.TryGetSelectedItems (Autodesk.Pelvotor.Api.Application.MainDocument);
          if (removed_items == null)
            continue;
          foreach (ModelItem item in removed_items)
            items.Remove (item);
        }
        foreach (SelectionSource source in addition)
        {
          ModelItemCollection added_items = source.TryGetSelectedItems (Autodesk.Pelvotor.Api.Application.MainDocument);
          if (added_items != null)
            items.AddRange (added_items);
        }
        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom (items);
      }
    }

    /// <summary>
    /// Additions come first. Each existing source is then kept unless it resolves to the same saved
    /// item as a removal, and sources that no longer resolve are kept. Example: start [S1,S2], add
    /// [S3], remove [S2] gives [S3,S1].
    /// </summary>
    private static IEnumerable<SelectionSource> ReconcileSources(IEnumerable<SelectionSource> start, IEnumerable<SelectionSource> delta_add, IEnumerable<SelectionSource> delta_remove)
    {
      foreach (SelectionSource added in delta_add)
      { // Always make sure these additions appear first
        yield return added;
      }
      foreach (SelectionSource source in start)
      {
        SavedItem item = Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.ResolveSelectionSource (source);
        if (item == null)
        { // Continue is item has disappeared
          yield return source;
          continue;
        }
        Boolean remove = false;
        foreach (SelectionSource to_remove in delta_remove)
        {
          if (Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.ResolveSelectionSource (to_remove) == item)
          {
            remove = true;
            break;
          }
        }
        if (!remove)
          yield return source;
      }
    }

    /// <summary>
    /// Gives the set a fresh Guid and a default name made unique among the children of uniqueness.
    /// It copies the current selection's model items, so the set stores objects rather than
    /// selection sources.
    /// </summary>
    internal static SelectionSet MakeNewSavedSet (GroupItem uniqueness)
    {
      SelectionSet set = new SelectionSet () ;
      set.Guid = Guid.NewGuid () ;
      set.DisplayName = UIStrings.SavedSelection ;
      set.MakeDisplayNameUnique (uniqueness) ;
      set.ExplicitModelItems.CopyFrom (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems);
      return set ;
    }

    /// <summary>
    /// Same pattern as MakeNewSavedSet, but copies the current search instead of model items.
    /// </summary>
    private static SelectionSet MakeNewSavedSearch (GroupItem uniqueness)
    {
      SelectionSet set = new SelectionSet () ;
      set.Guid = Guid.NewGuid () ;
      set.DisplayName = UIStrings.SavedSearch ;
      set.MakeDisplayNameUnique (uniqueness) ;
      set.CopyFrom (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.Value) ;
      return set ;
    }

    private static FolderItem MakeNewFolder (GroupItem uniqueness)
    {
      return MakeNewFolder (uniqueness, UIStrings.NewFolder);
    }

    /// <summary>
    /// Checked only for a source-based selection. A new source is built for each item and tested
    /// with Contains, so a match depends on how SelectionSource compares values.
    /// </summary>
    private Boolean CurrentSelectionContainsOneOf (IList<SavedItem> saved_items)
    {
      if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Value.HasSelectionSources)
      {
        foreach (SavedItem saved_item in saved_items)
        {
          if (Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.Value.SelectionSources.Contains (Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.CreateSelectionSource (saved_item)))
            return true ;
        }
      }
      return false ;
    }

    #endregion
    #region Member variables
    
    /// <summary>
    /// Created in the constructor; its UpdateLock marks triggers that should only refresh commands.
    /// </summary>
    private LockableEventDeduplication m_selection_changed;

    private readonly Lockable m_changing_cur_selection  = new Lockable (); // To prevent reactions to current selection changes
    private readonly Lockable m_disable_updating_cur_selection = new Lockable () ; // To prevent updating the GUI when set selection changes
    private readonly Lockable m_comment_edit = new Lockable () ; // To prevent reacting when the comment was edit
    
    private Boolean m_is_editing ;
    
    private Object m_selected_item ;
    /// <summary>
    /// The set whose comments the helper shows. SaveCurrentSetCommentsRaised writes comments to it,
    /// and AddComment's availability depends on it.
    /// </summary>
    private SavedItemRep<SetsItemVM> m_current_comment_item ;
    /// <summary>
    /// Created in the constructor and set to null in DisposeManaged after it is disposed.
    /// </summary>
    private CurrentCommentHelper m_comment_helper ;

    /// <summary>
    /// Each command field stays null until its property is first read, which creates and caches the
    /// command.
    /// </summary>
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_update ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_duplicate ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_delete ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_copy_name ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_rename_cmd ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_hide ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_show ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_add_comment ;
    private DelegateCommand<SavedItemRep<SetsItemVM>> m_save_selection ;
    private DelegateCommand< Object > m_save_search ;
    private DelegateCommand<Object> m_new_folder ;
    private DelegateCommand< Object > m_sort ;

    private LogicalToggleCommandVM m_import_search_sets ;
    private LogicalToggleCommandVM m_import_pds_sets ;
    private LogicalToggleCommandVM m_export_search_sets ;

    #endregion
  }
}
