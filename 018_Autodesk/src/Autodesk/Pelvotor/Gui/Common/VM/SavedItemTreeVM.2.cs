using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
  /// <summary>
  /// Provides a view model for a tree view of sets, reacting to changes in the set tree.
  /// </summary>
  public abstract class SavedItemTreeVM<DerivedUID, DerivedVM, SavedItemHandlerType,
    SavedItemVMHandlerType> : BaseVM
    where DerivedUID    : SavedItemUID<SavedItemHandlerType>
    where DerivedVM     : SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType,
                            SavedItemVMHandlerType>
    where SavedItemHandlerType : ISavedItemHandler, new()
    where SavedItemVMHandlerType : ISavedItemVMHandler<DerivedUID, DerivedVM>, new()
  {
    /// <summary>
    /// Construct a tree of views of items.
    /// </summary>
    protected SavedItemTreeVM()
        : base("SavedItemTreeVM")
    {
      // Assigning through the property subscribes SelectedItemsChanged from the start.
      SelectedSavedItems = new ObservableCollection<DerivedVM>();
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void DisposeManaged()
    {
      base.DisposeManaged();

      // Children are disposed before the map is emptied. manual_remove is false because the whole
      // map is cleared in one step afterwards.
      if (Root != null)
        CleanUpVMsRecursively(Root, manual_remove: false);

      // The map is a static on SavedItemVM with the same type arguments. Clearing it affects every
      // tree built with those arguments.
      VMLookupDict.Clear();

      Root = null;
    }


    /// <summary>
    /// The root of the view tree, corresponding to the document (level) root.
    /// </summary>
    public DerivedVM Root
    {
      get { return m_root; }
      set
      {
        if (m_root != value)
        {
          m_root = value;

          OnPropertyChanged("Root");                                              //NOXLATE
        }
      }
    }


    /// <summary>
    /// The items that are selected in the tree.
    /// </summary>
    public ObservableCollection<DerivedVM> SelectedSavedItems
    {
      get { return m_selected_sets; }
      set
      {
        if (m_selected_sets != value)
        {
          // Unhook from the old collection first, so a replaced collection no longer calls back
          // into this tree.
          if (m_selected_sets != null)
          {
            m_selected_sets.CollectionChanged -=
              this.SelectedItemsChanged;
          }

          m_selected_sets = value;

          if (m_selected_sets != null)
          {
            m_selected_sets.CollectionChanged +=
              this.SelectedItemsChanged;
          }

          OnPropertyChanged("SelectedSavedItems");                                //NOXLATE
        }
      }
    }


    /// <summary>
    /// Handle changes in the selected items.
    /// </summary>
    protected virtual void SelectedItemsChanged(object sender,
      NotifyCollectionChangedEventArgs e)
    {
    }


    /// <summary>
    /// React to a change in the saved item hierarchy.
    /// </summary>
    protected void OnSavedItemChanged(SavedItemChangedEventArgs e)
    {
      // Parents are found through VMLookupDict. A parent with no registered VM makes the
      // dictionary indexer throw KeyNotFoundException.
      switch (e.Action)
      {
        case SavedItemChangedAction.Insert:
        {
          var new_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.NewParent)];

          new_parent.Children.Insert(e.NewIndex,
            SavedItemVMHandler.MakeVM(e.NewItem));

          break;
        }

        case SavedItemChangedAction.Edit:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];
          // An edit keeps the same VM object at OldIndex and updates it in place from the new
          // item's UID.
          var changed = old_parent.Children[e.OldIndex];

          changed.EditFromAPI(SavedItemVMHandler.MakeUID(e.NewItem));

          break;
        }

        case SavedItemChangedAction.Move:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];
          var new_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.NewParent)];
          // The VM is taken before removal and is neither disposed nor unregistered. RemoveAt runs
          // first, so when both parents are the same, NewIndex applies to the list after removal.
          var moved = old_parent.Children[e.OldIndex];

          old_parent.Children.RemoveAt(index: e.OldIndex);
          new_parent.Children.Insert(e.NewIndex, moved);

          break;
        }

        case SavedItemChangedAction.Remove:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];

          // The subtree is unregistered and disposed while it can still be reached by OldIndex,
          // and only then taken out of Children.
          CleanUpVMsRecursively(old_parent.Children[e.OldIndex], manual_remove: true);

          old_parent.Children.RemoveAt(e.OldIndex);

          break;
        }
        
        case SavedItemChangedAction.Replace:
        {
          var old_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.OldParent)];
          var new_parent = VMLookupDict[SavedItemVMHandler.MakeUID(e.NewParent)];

          // A replace discards the old subtree entirely and builds a fresh VM for the new item.
          CleanUpVMsRecursively(old_parent.Children[e.OldIndex], manual_remove: true);

          old_parent.Children.RemoveAt(e.OldIndex);
          new_parent.Children.Insert(e.NewIndex, 
            SavedItemVMHandler.MakeVM(e.NewItem));

          break;
        }

        case SavedItemChangedAction.Reset:
        {
          // Reset rebuilds the whole tree. manual_remove is false since the map is emptied right
          // after.
          if (Root != null)
            CleanUpVMsRecursively(Root, manual_remove: false);

          VMLookupDict.Clear();

          Root = MakeRootVM();

          break;
        }

        default:
        {
          throw new ArgumentException("Unknown enumeration value " +
            "SavedItemChangedAction", "e");                                       //NOXLATE
        }
      }
    }

    /// <summary>
    /// Depth first. Each node is removed from the map (when manual_remove) and its children are
    /// disposed before the node itself.
    /// </summary>
    private void CleanUpVMsRecursively(DerivedVM start, bool manual_remove)
    {
      if (manual_remove)
      {
        bool success = VMLookupDict.Remove(start.UID);
      }

      foreach (DerivedVM child in start.Children)
        CleanUpVMsRecursively(child, manual_remove);

      start.Dispose();
    }


    /// <summary>
    /// Create the root view, whose children are the root views of the document's
    /// sets.
    /// </summary>
    protected DerivedVM MakeRootVM()
    {
      var result = SavedItemVMHandler.MakeVM(SavedItemHandler.RootItem);

      return result;
    }

    /// <summary>
    /// Get the Saved Item UID to VM map.
    /// </summary>
    protected static Dictionary<DerivedUID, DerivedVM> VMLookupDict
    {
      get
      {
        return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType,
            SavedItemVMHandlerType>.VMLookupDict;
      }
    }


    /// <summary>
    /// Utility function to make an enumerable of the selected Saved Items in
    /// <paramref name="vm_selection"/>.
    /// </summary>
    protected static IEnumerable<SavedItem> GetSavedItems(IList vm_selection)
    {
      // Unresolvable VMs are skipped. Every element must be a DerivedVM or the cast throws. The
      // sequence is lazy and re-evaluated on each enumeration.
      foreach (DerivedVM vm in vm_selection)
      {
        if (vm.IsResolvable)
          yield return vm.ResolvedSavedItem;
      }
    }

    /// <summary>
    /// Sort the items specified into tree order i.e. so any container is
    /// followed by its children, recursively.
    /// </summary>
    protected static void SortSavedItems(List<SavedItem> original_items)
    {
      original_items.Sort(SavedItemsComparison);
    }

    private static int SavedItemsComparison(SavedItem x, SavedItem y)
    {
      // Orders by index path. For example, [0,2] comes before [0,2,1] because the shared prefix is
      // equal and the shorter path wins, and [0,3] comes after [0,2,1] because 3 > 2.
      var x_indexes = SavedItemHandler.CreateIndexPath(x);
      var y_indexes = SavedItemHandler.CreateIndexPath(y);

      var min_count = Math.Min(x_indexes.Count, y_indexes.Count);

      for (var level = 0; level < min_count; level++)
      {
        var x_index = x_indexes[level];
        var y_index = y_indexes[level];

        if (x_index < y_index)
          return -1; // x is earlier than y
        if (x_index > y_index)
          return 1; // x is later than y
      }

      // Equal paths give 0. Otherwise the container, having the shorter path, sorts before its
      // descendants.
      return x_indexes.Count - y_indexes.Count;
    }

    /// <summary>
    /// Remove the children of any items from the original items, as those children are
    /// effectively included. In other words, v is unique to the result iff no other member u is
    /// a (recursive) ancestor of v.
    /// </summary>
    protected static IList<SavedItem> RemoveIncludedChildren(
      IEnumerable<SavedItem> original_items)
    {
      // Every pair is tested. For example, if A, its grandchild C and an unrelated D are given,
      // the result is A and D, in the input order.
      var invalid_items = new HashSet<SavedItem>();

      // original_items is enumerated several times, so a lazy sequence such as the output of
      // GetSavedItems is re-run on each pass.
      foreach (var candidate1 in original_items)
        foreach (var candidate2 in original_items)
        {
          if (IsRelated(candidate1, candidate2))
            invalid_items.Add(candidate1);
        }

      var filtered_items = new List<SavedItem>();

      foreach (var candidate in original_items)
      {
        if (!invalid_items.Contains(candidate))
        { filtered_items.Add(candidate); }
      }

      return filtered_items;
    }


    /// <summary>
    /// Determine if <paramref name="candidate2"/> is a parent of <paramref
    /// name="candidate1"/>, either directly or through a chain of parents.
    /// </summary>
    protected static bool IsRelated(SavedItem candidate1, SavedItem candidate2)
    {
      // Walks up from candidate1 until it meets candidate2 or a null parent. An item is never
      // counted as related to itself.
      var parent = candidate1.Parent;

      if (parent == candidate2)
        return true;

      return parent != null && IsRelated(parent, candidate2);
    }


    private static ISavedItemHandler SavedItemHandler
    {
      get { return SavedItemUID<SavedItemHandlerType>.SavedItemHandler; }
    }

    private static ISavedItemVMHandler<DerivedUID, DerivedVM> SavedItemVMHandler
    {
      get { return SavedItemVM<DerivedUID, DerivedVM, SavedItemHandlerType, SavedItemVMHandlerType>.SavedItemVMHandler; }
    }

    private DerivedVM m_root;
    private ObservableCollection<DerivedVM> m_selected_sets;
  }
}
