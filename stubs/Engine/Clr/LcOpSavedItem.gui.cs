// Engine stand-in: the saved-item helpers the newer GUI calls over host API saved items
// (PelvoTor.clr.LcOpSavedItem and LcOpGroupItem, partial): the item's path from its root, its GUI
// expanded/collapsed flags and its type, all kept in the item's native state (SavedItem.State), which
// the older wrappers' native calls read too.
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOpSavedItem
    {
        /// <summary>Fills path with the item's index under each group from the root down.</summary>
        public static void MakePath(SavedItem item, LcUInt32Vector path)
        {
            var indexes = new System.Collections.Generic.List<int>();
            for (GroupItem parent = item.Parent; parent != null; item = parent, parent = parent.Parent)
                indexes.Insert(0, parent.Item.Children.IndexOf(item.m_handle));
            path.Clear();
            foreach (int index in indexes)
                path.PushBack(index);
        }

        public static GuiState GetGuiExpanded(SavedItem item)
        {
            return (GuiState)(item.Item.GuiState & (int)GuiState.eFLAG_GUI_BITMASK);
        }

        public static void SetGuiExpanded(SavedItem item, GuiState state)
        {
            item.Item.GuiState = (item.Item.GuiState & ~(int)GuiState.eFLAG_GUI_BITMASK) | ((int)state & (int)GuiState.eFLAG_GUI_BITMASK);
        }

        /// <summary>The engine's type code of the item.</summary>
        public static int GetSavedItemType(SavedItem item)
        {
            return item.Item.Type;
        }

        /// <summary>The name of the icon resource for the item: the stand-in engine has no icon table, so none.</summary>
        public static string GetIconResourceName(SavedItem item)
        {
            return string.Empty;
        }
    }

    public partial class LcOpGroupItem
    {
        /// <summary>Whether a group takes items of the type: the stand-in engine restricts no type.</summary>
        public static bool CanAddType(GroupItem group, int type)
        {
            return group != null;
        }
    }

    public partial class LcOpElementItemPath
    {
        /// <summary>A new, empty path over a native path block of its own.</summary>
        public unsafe LcOpElementItemPath()
            : base(new NWInit(NativeObjects.New<global::LcOpElementItemPath>(), NWInit.EPtrType.eOWN, null))
        {
        }
    }

    public partial class LcUInt32Vector
    {
        /// <summary>Makes this vector a copy of from.</summary>
        public void SetFrom(LcUInt32Vector from)
        {
            var items = new int[from.Size()];
            for (int i = 0; i != items.Length; ++i)
                items[i] = from.ItemAt(i);
            Clear();
            foreach (int item in items)
                PushBack(item);
        }

        /// <summary>Compares element by element; a vector that is a prefix of the other comes first.</summary>
        public int Compare(LcUInt32Vector other)
        {
            int n = System.Math.Min(Size(), other.Size());
            for (int i = 0; i != n; ++i)
            {
                int c = ItemAt(i).CompareTo(other.ItemAt(i));
                if (c != 0)
                    return c;
            }
            return Size().CompareTo(other.Size());
        }
    }
}
