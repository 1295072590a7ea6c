/*
 * Provides the rows of a saved items grid. Entry holds each row's display state: depth, whether it
 * is the last child, whether it can expand or is expanded, whether it is a folder, and its icon.
 * EntryT ties a row to one item by storing that item's path in the tree. It looks the item up
 * through its element interface on every access, so the row always shows whatever item currently
 * sits at that path. Replacing the item goes through EditReplace, which accepts only a copy that
 * has no parent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;


namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
  using PelvoTor.clr;
  public abstract class Entry
  {
    private int m_depth;
    private bool m_last;
    private bool m_expandable;
    private bool m_expanded;
    private bool m_folder;
    /// <summary>
    /// Kept in m_depth, so marking a row as torn down overwrites its real depth, and Depth then
    /// returns -1.
    /// </summary>
    private const int TEARING_DOWN = -1;

    private Icon m_image;

    public Entry(int depth)
    {
      m_depth = depth;
    }

    public int Depth
    {
      get
      {
        return m_depth;
      }
    }

    public bool IsLast
    {
      get
      {
        return m_last;
      }
      set
      {
        m_last = value;
      }
    }

    public bool IsExpandable
    {
      get { return m_expandable; }
      set
      {
        m_expandable = value;
      }
    }

    public bool IsExpanded
    {
      get
      {
        return m_expanded;
      }
      set
      {
        // A row can only be expanded once it is expandable, so IsExpandable has to be set first.
        if (value && !m_expandable)
          throw new ArgumentException("Node must be expandable");

        m_expanded = value;
      }
    }

    public bool IsFolder
    {
      get
      {
        return m_folder;
      }
      set
      {
        m_folder = value;
      }
    }

    public abstract Autodesk.Pelvotor.Api.SavedItem Item
    {
      get;
    }

    public abstract Entry Parent
    {
      get;
    }

    public Icon Icon
    {
      get
      {
        return m_image;
      }
      set
      {
        m_image = value;
      }
    }

    public abstract Autodesk.Pelvotor.Api.SavedItem CopyI();

    public abstract bool Replace(Autodesk.Pelvotor.Api.SavedItem @with);

    public bool TearingDown
    {
      get
      {
        return m_depth == TEARING_DOWN;
      }
      set
      {
        if (!value)
        {
          // Setting true writes TEARING_DOWN into m_depth, and the row's original depth is lost.
          if (!TearingDown)
            throw new System.InvalidOperationException("Can't stop tearing down after set!");
        }
        else
          m_depth = TEARING_DOWN;
      }
    }

    public static SavedItemPathInt FromSavedItem(Autodesk.Pelvotor.Api.SavedItem item)
    {
      var path= new SavedItemPathInt();
      // A null item gives an empty path, so an EntryT built from it starts at depth 0.
      if (item == null)
        return path;
      
      LcOpSavedItem.MakePath(item, path);
      return path;
    }

    public override string ToString()
    {
      // A torn-down row shows empty text and does not look up its item.
      if (TearingDown)
        return "";

      var item= Item;
      if (item == null)
        return "";

      return item.DisplayName;
    }
  }

  public class EntryT<SavedType> : Entry
    where SavedType: SavedItem
  {
    public EntryT(SavedType path, ISavedItemElement<SavedType> element)
        : this(FromSavedItem(path), element)
    {
    }

    /// <summary>
    /// The depth is the path length, so the path [2, 0] gives a row at depth 2.
    /// </summary>
    public EntryT(SavedItemPathInt path, ISavedItemElement<SavedType> element)
        : base(path.Size())
    {
      m_path = path;
      m_element = element;
      var item= ItemT;
      if (item != null)
      {
        var parent= item.Parent;
        // IsLast is worked out once, here. For example, a parent with 3 children and the item at
        // index 2 gives 2 == 3 - 1, which is true.
        if (parent != null)
          IsLast = parent.Children.IndexOf(item) == (parent.Children.Count - 1);
      }
    }

    public override SavedItem Item
    {
      get
      {
        return ItemT;
      }
    }

    public SavedType ItemT
    {
      get
      {
        // Nothing is cached, so this returns whatever the element interface finds at the path,
        // which may be null.
        return m_element.GetItem(m_path);
      }
    }

    public override Entry Parent
    {
      get
      {
        return ParentT;
      }
    }

    public EntryT<SavedType> ParentT
    {
      get
      {
        var parent_path= new SavedItemPathInt(m_path);
        // A path of size 1 is a top-level item with no parent row. For [2, 0], the parent path is
        // [2].
        if (parent_path.Size() <= 1)
          return null;

        parent_path.PopBack();
        // A new row is built on each call, so only its depth and IsLast are set; the other flags
        // start at their defaults.
        return new EntryT<SavedType>(parent_path, m_element);
      }
    }

    public bool EditReplace(ref SavedType item)
    {
      var previous_item= ItemT;
      // The replacement must be a different object from the current item and must have no parent.
      if (SavedItem.ReferenceEquals(previous_item, item)
        || item.Parent != null)
      {
        throw new ArgumentException("Replacement item needs to be a copy");
      }

      var replaced= m_element.ReplaceElement(previous_item, item);
      // After replacing, item is set to what now sits at the path, so the caller holds the placed
      // item instead of the copy it passed in.
      item= ItemT;

      // If the replacement succeeded but nothing can be found at the path, an error is posted and
      // true is still returned.
      if (replaced && (item == null))
      {
        var message= "EntryT.EditReplace: Failed to find " + m_path.ToString();
        LcUError.PostWideString(LcUSysErrorSeverity.eERROR, message);
      }
      return replaced;
    }

    public SavedType Copy()
    {
      var item= ItemT;
      if (item == null)
        return null;

      SavedType copy= m_element.Copy(item);
      return copy;
    }

    public override SavedItem CopyI()
    {
      return Copy();
    }

    public override bool Replace(SavedItem @with)
    {
      // Only a detached copy of this entry's item type can replace it (see EditReplace).
      var item= @with as SavedType;
      return item != null && EditReplace(ref item);
    }

    public ISavedItemElement<SavedType> Element
    {
      get
      {
        return m_element;
      }
    }

    public SavedItemPathInt SelectionPath
    {
      get
      {
        return m_path;
      }
    }

    readonly SavedItemPathInt m_path;
    readonly ISavedItemElement<SavedType> m_element;
  }
}
