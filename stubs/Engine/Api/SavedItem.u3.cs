// Host API stand-in: Autodesk.Pelvotor.Api.SavedItem (partial): a unique copy (new guids throughout), a
// display name made unique among a group's children (the selection sets pane's copy and new sets), and
// two wrappers over the same native item being the same item (a group's children are new wrappers).
using System;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItem
    {
        public override bool Equals(object obj)
        {
            var other = obj as SavedItem;
            return other != null && other.m_handle == m_handle;
        }

        public override int GetHashCode()
        {
            return m_handle.GetHashCode();
        }

        public SavedItem CreateUniqueCopy()
        {
            SavedItem copy = CreateCopy();
            NewGuids(copy.m_handle);
            return copy;
        }

        private static void NewGuids(IntPtr handle)
        {
            StateOf(handle).Guid = Guid.NewGuid();
            foreach (IntPtr child in StateOf(handle).Children)
                NewGuids(child);
        }

        /// <summary>Renames this item, if another child of the group has its name, to "Name 1", "Name 2" ….</summary>
        public void MakeDisplayNameUnique(GroupItem group)
        {
            string baseName = DisplayName ?? string.Empty;
            string name = baseName;
            for (int n = 1; group.Children.Any(c => c.m_handle != m_handle && c.DisplayName == name); ++n)
                name = baseName + " " + n;
            DisplayName = name;
        }

    }
}
