using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
  using PelvoTor.clr;
  partial class Entries<SavedType>: System.IDisposable
    where SavedType: Autodesk.Pelvotor.Api.SavedItem
  {
    /// <summary>
    /// Returned by both IndexOf overloads when the item is null or its path is not in the list.
    /// </summary>
    public const int NO_ITEM= -1;
    public Entries(IUpdateGrid<SavedType> iface)
    {
      m_iface= iface;
    }

    public int Count
    {
      get {return m_entries.Count;}
    }

    public int IndexOf(SavedType item)
    {
      if (item == null)
        return NO_ITEM;
            
      var path = new SavedItemPathInt();
      LcOpSavedItem.MakePath(item, path);
      return IndexOf(path);
    }

    public int IndexOf(SavedItemPathInt path)
    {
      // BinarySearch only finds paths correctly because m_entries is kept in sorted path order.
      var index_of= m_entries.BinarySearch(path);
      if (index_of >= 0)
        return index_of;
            
      return NO_ITEM;
    }

    public SavedItemPathInt this[int index]
    {
      get {return m_entries[index];}
    }

    public SavedType GetFromElement(SavedItemPathInt path)
    {
      return m_iface.GetElementInterface().GetItem(path);
    }
        
    public void Update()
    {
      // An empty root enumeration clears every entry. Otherwise the first root's parent is the
      // group that gets walked.
      var enumerator= m_iface.GetRootItems();
      if (!enumerator.MoveNext())
      {
        m_entries.Clear();
        return;
      }

      var parent_group= enumerator.Current.Parent;
      var old_count= m_entries.Count;
      var i= 0;
      var path= new SavedItemPathInt();
      // UpdateI advances i past every entry it keeps, so anything from i to old_count is left over
      // and removed below.
      UpdateI(parent_group, path, ref i, ref old_count);
      if (i < old_count)
      {
        var remove= old_count - i;
        m_entries.RemoveRange(i, remove);
      }
    }

    /// <summary>
    /// Walks the children of parent_group depth first, in tree order, writing the path of every
    /// shown row from index i on (over the old rows while any are left, then appended), so the
    /// list stays in path order. A folder's children are shown unless its stored GUI state is
    /// collapsed. path holds the parent's path on entry and is left as it was.
    /// </summary>
    void UpdateI(GroupItem parent_group, SavedItemPathInt path, ref int i, ref int old_count)
    {
      if (parent_group == null)
        return;

      for (int child_no= 0; child_no != parent_group.Children.Count; ++child_no)
      {
        var child= parent_group.Children[child_no] as SavedType;
        if (child == null)
          continue;

        path.PushBack(child_no);
        if (i < old_count)
          m_entries[i]= path.Copy();
        else
          m_entries.Add(path.Copy());
        ++i;

        var group= child as GroupItem;
        if (group != null && m_iface.IsFolder(child)
          && LcOpSavedItem.GetGuiExpanded(child) != LcOpSavedItemGuiState.eFLAG_GUI_COLLAPSED)
        {
          UpdateI(group, path, ref i, ref old_count);
        }
        path.PopBack();
      }
    }

    public void Dispose()
    {
    }

    readonly IUpdateGrid<SavedType> m_iface;
    readonly List<SavedItemPathInt> m_entries= new List<SavedItemPathInt>();
  }
}
