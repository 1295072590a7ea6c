namespace PelvoTor.CommonGUI
{
    using clr = PelvoTor.clr;
    using gui = PelvoTor.Gui;
    using System.Windows.Forms;
    using System.Drawing;
    using PelvoTor.Gui.Roam;
    using isv = PelvoTor.Gui.Interface;

    namespace SavedItemsGrid
    {
        /// <summary>
        /// an entry in the saved items grid
        /// </summary>
        public abstract class Entry
        {
            public Entry(int depth)
            {
                m_depth = depth;
            }
            public abstract clr.LcOpSavedItem Item { get; }
            /// <summary>
            /// An entry at a higher depth for which this entry is a child or null
            /// </summary>
            public abstract Entry Parent { get; }
            /// <summary>
            /// Create a copy of the object which is not a child of a group but is of the item type
            /// </summary>
            public abstract clr.LcOpSavedItem CopyI ();
            /// <summary>
            /// Replace the item in the grid to match the item "with" it must match the item type
            /// in some sort of implementation defined manner.
            /// </summary>
            public abstract bool Replace(clr.LcOpSavedItem with);

            /// <summary>
            /// The depth in the tree of this item, root items have depth 0
            /// </summary>
            public int Depth { get { return m_depth; } }
            /// <summary>
            /// If this item is the last child in a group this is true.
            /// </summary>
            public bool IsLast { get { return m_last; } set { m_last = value; } }
            /// <summary>
            /// If this item can be expanded this is true
            /// </summary>
            public bool IsExpandable { get { return m_expandable; } set { m_expandable = value; } }
            /// <summary>
            /// If this item is expanded then this is true.
            /// </summary>
            public bool IsExpanded { get { return m_expanded; } set { if(value && !m_expandable) throw new System.ArgumentException("Node must be expandable"); m_expanded = value; } }
            public bool IsFolder { get { return m_folder; } set { m_folder = value; } }
            /// <summary>
            /// The image for this item.
            /// </summary>
            public System.Drawing.Icon Icon { get { return m_image; } set { m_image = value; } }
            /// <summary>
            /// Controls if the item is going to be destroyed.  Once set it cannot
            /// be unset.  Used to prevent threads from doing things wrong and crashing.
            /// </summary>
            public bool TearingDown
            {
                // Tearing down is stored by overwriting the depth with the sentinel -1, so Depth
                // reads -1 from then on and the original depth is lost.
                get { return m_TEARING_DOWN_SENTINEL == m_depth; }
                set
                {
                    // Clearing the flag is allowed only while it was never set; setting it again,
                    // or clearing a flag that is already clear, does nothing.
                    if(!value)
                    {
                        if(TearingDown)
                        {
                            throw new System.InvalidOperationException("Can't stop tearing down after set!");
                        }
                    }
                    else
                    {
                        m_depth = m_TEARING_DOWN_SENTINEL;
                    }
                }
            }
            
            /// <summary>
            /// Return the name of the item.
            /// </summary>
            public override string ToString()
            {
                // Once tearing down, the item is not looked up at all, so the name is empty even
                // if the entry still points at a live item.
                if (TearingDown)
                    return "";
                else
                {
                    clr.LcOpSavedItem my_item = Item;

                    // A path that no longer resolves yields an empty name instead of a null
                    // dereference.
                    if (my_item == null)
                        return "";
                    else
                        return my_item.GetName();
                }
            }

            /// <summary>
            /// Create a path of an item
            /// </summary>
            public static SavedItemPathInt FromSavedItem(clr.LcOpSavedItem item)
            {
                // A null item gives an empty path rather than null, so callers can always take its
                // size; an empty path makes an entry of depth 0.
                SavedItemPathInt ret = new SavedItemPathInt();
                if (item == null) return ret;
                item.MakePath(ret);
                return ret;
            }

            private const int m_TEARING_DOWN_SENTINEL = -1;
            private int m_depth;
            private bool m_last;
            private bool m_expandable;
            private bool m_expanded;
            private bool m_folder;
            private System.Drawing.Icon m_image;
        }
        /// <summary>
        /// A templated entry for a certain type from the options tree CollapsingGrid is templated over the type
        /// </summary>
        public partial class EntryT<SavedType> : Entry where SavedType : clr.LcOpSavedItem
        {
            /// <summary>
            /// Create an entry given a path.
            /// </summary>
			public EntryT (SavedType path, ISavedItemElement<SavedType> element) :
	            this(FromSavedItem(path), element)
            {
            }
            /// <summary>
            /// Create an entry given a path.
            /// </summary>
			public EntryT (SavedItemPathInt path, ISavedItemElement<SavedType> element) :
	            base(path.Size())
            {
                m_path = path;
                m_element = element;

                // The item is looked up through the element right away, so IsLast reflects the
                // tree at the moment the entry is built and is not updated if siblings are later
                // added or removed.
                SavedType item = ItemT;
                if(item != null)
                {
                    // Root items have no parent group and keep IsLast false.
                    clr.LcOpGroupItem parent = item.GetParent();
                    if (parent != null)
                        IsLast = parent.FindChild(item) == parent.GetNumChildren() - 1;
                }
            }
            /// <summary>
            /// Create an untemplated version of the HLRelement (not a copy of the item but the same index into its option set).
            /// </summary>
            public override clr.LcOpSavedItem Item { get { return ItemT; } }
            /// <summary>
            /// The item is fetched again on every read, so it follows the option set rather than
            /// holding a copy; it can turn null after the path stops resolving.
            /// </summary>
            public SavedType ItemT { get { return m_element.GetItem(m_path); } }
            /// <summary>
            /// Untyped parent, use ParentT for a typed parent.
            /// </summary>
            public override Entry Parent { get { return ParentT; } }

            /// <summary>
            /// Return the templated version of the parent of the item (not a copy of the item but the same index into its option set).
            /// </summary>
            public EntryT<SavedType> ParentT
            {
                get
                {
                    // The path is copied before popping so this entry's own path is left intact.
                    SavedItemPathInt path = new SavedItemPathInt(m_path);

                    // A path of one element is a root entry, so it has no parent; an empty path
                    // also returns null.
                    if (path.Size() <= 1)
                        return null;
                    
                    path.PopBack();

                    // The parent is a new entry on each call, built over the same element, so
                    // comparing two results by reference never matches.
                    return new EntryT<SavedType>(path, m_element);
                }
            }
            /// <summary>
            /// Edit the option corrisponding to this entry to be item after this function call this entry will
            /// be pointed at a copy of item.
            /// </summary>
            public bool EditReplace(ref SavedType item)
            {
                SavedType my_item = ItemT;
                bool ret;

                // The replacement must be a separate copy with no parent group; passing the stored
                // item itself or a node still attached to a tree throws.
                if (clr.NWBase.nwRefsEqual(my_item, item) || item.GetParent() != null)
                {
                    throw new System.ArgumentException("Replacement item needs to be a copy");
                }

                ret = m_element.ReplaceElement(my_item, item);

                // After replacing, the caller's reference is pointed at the item now stored at
                // this path rather than the object that was passed in.
                item = this.ItemT;

                // A successful replace that leaves nothing at the path only posts a warning; the
                // method still returns true.
                if (ret && item == null)
                {
                    clr.LcUError.PostWideString(clr.LcUSysError.Severity.eWARNING, "EntryT.EditReplace: Failed to find " + m_path);
                }

                return ret;
            }
            /// <summary>
            /// Copy the assocated item.
            /// </summary>
            public SavedType Copy()
            {
                SavedType ret = ItemT;
                clr.LcOpSavedItem item = ret;

                // The null test is made through the base type because SavedType may not be
                // compared to null directly without this cast; an empty path gives default (null).
                if (item == null)
                    return default(SavedType);

                ret = m_element.Copy(ret);

                return ret;
            }
            /// <summary>
            /// Copy the item of the parent type not the type.
            /// </summary>
            public override clr.LcOpSavedItem CopyI()
            {
                return Copy();
            }
            /// <summary>
            /// The element that is associated with this entry.
            /// </summary>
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

            private SavedItemPathInt m_path;
			private ISavedItemElement<SavedType> m_element;
        }
    }
}
