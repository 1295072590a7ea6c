// Engine stand-in: the saved animations element's edits (Autodesk.Pelvotor.Api.Interop.LcAnSavedAnimationsElement,
// partial) that the Animator makes on a document's scenes tree: insert (a copy), move, delete and replace
// items under a group (the watchers of the element class are told), and the item a path of child indexes leads to from the root folder.
namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcAnSavedAnimationsElement
  {
    public SavedItem Get(PelvoTor.clr.LcUInt32Vector path)
    {
      return PelvoTor.clr.LcOpGroupItem.GetChild(Get(), path);
    }

    public static SavedItem InsertItemCopy(PelvoTor.clr.LcOpState state, GroupItem parent, int index, SavedItem item)
    {
      SavedItem copy = item.CreateCopy();
      return InsertItem(state, parent, index, copy) ? copy : null;
    }

    public static bool InsertItem(PelvoTor.clr.LcOpState state, GroupItem parent, int index, SavedItem item)
    {
      if (parent == null || item == null)
        return false;
      item.Parent?.Detach(item);
      parent.Insert(index, item);
      StateWatchRegistry.NotifyElement(GetClass());
      return true;
    }

    // The index counts the positions before the item is taken out (the grid passes one past a row to
    // put an item after it), so an item moved later in its own group lands one place before it.
    public static bool MoveItem(PelvoTor.clr.LcOpState state, GroupItem parent, int index, SavedItem item)
    {
      int current = parent == null || item == null ? -1 : parent.Children.IndexOf(item);
      if (current >= 0 && current < index)
        index--;
      return InsertItem(state, parent, index, item);
    }

    public static bool DeleteItem(PelvoTor.clr.LcOpState state, GroupItem parent, int index)
    {
      if (parent == null || index < 0 || index >= parent.Children.Count)
        return false;
      parent.Detach(parent.Children[index]);
      StateWatchRegistry.NotifyElement(GetClass());
      return true;
    }

    public static bool ReplaceItem(PelvoTor.clr.LcOpState state, SavedItem target, SavedItem newitem)
    {
      GroupItem parent = target?.Parent;
      if (parent == null || newitem == null)
        return false;
      int index = parent.Item.Children.IndexOf(target.m_handle);
      parent.Detach(target);
      return InsertItem(state, parent, index, newitem);
    }

    public static bool ReplaceItemWithCopy(PelvoTor.clr.LcOpState state, SavedItem target, SavedItem newitem)
    {
      return newitem != null && ReplaceItem(state, target, newitem.CreateCopy());
    }
  }
}
