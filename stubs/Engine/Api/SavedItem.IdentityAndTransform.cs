// Host API stand-in: Autodesk.Pelvotor.Api.SavedItem (partial): two wrappers of the same native item are
// the same item (the wrappers are made afresh each time a group's children are read); a copy with a fresh
// identity; a name made unique among a group's children; and the transform of what the item places in
// the model (a viewpoint's camera; a group's items).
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

        public static bool operator ==(SavedItem a, SavedItem b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(SavedItem a, SavedItem b)
        {
            return !(a == b);
        }

        /// <summary>A copy whose items (this one and, for a group, those under it) have new guids.</summary>
        public SavedItem CreateUniqueCopy()
        {
            SavedItem copy = CreateCopy();
            copy.NewGuids();
            return copy;
        }

        private void NewGuids()
        {
            if (Guid != Guid.Empty)
                Guid = Guid.NewGuid();
            var group = this as GroupItem;
            if (group != null)
                foreach (var child in group.Children)
                    child.NewGuids();
        }

        /// <summary>The item or the first item under it (a group's, depth first) that has the guid; null if none has.</summary>
        internal static SavedItem FindByGuid(SavedItem item, Guid guid)
        {
            if (item.Guid == guid)
                return item;
            var group = item as GroupItem;
            return group == null ? null : group.Children.Select(c => FindByGuid(c, guid)).FirstOrDefault(i => i != null);
        }

        /// <summary>Renames this item, if another child of the group has its name, to "Name 1", "Name 2" ….</summary>
        public void MakeDisplayNameUnique(GroupItem group)
        {
            string baseName = DisplayName ?? string.Empty;
            string name = baseName;
            for (int n = 1; group != null && group.Children.Any(c => c.m_handle != m_handle && c.DisplayName == name); ++n)
                name = baseName + " " + n;
            DisplayName = name;
        }

        public bool CanTransform()
        {
            var group = this as GroupItem;
            return group == null ? this is SavedViewpoint : group.Children.Any(c => c.CanTransform());
        }

        /// <summary>Moves the viewpoints in this item by the transform (their positions and view directions).</summary>
        public void Transform(Transform3D transform)
        {
            var saved = this as SavedViewpoint;
            if (saved != null)
            {
                Viewpoint vp = saved.Viewpoint;
                Point3D from = vp.Position;
                Point3D ahead = from + vp.InternalViewpoint.GetCamera().ViewDir();
                vp.Position = transform.Apply(from);
                Vector3D dir = transform.Apply(ahead) - vp.Position;
                if (dir.Length > 0)
                    vp.AlignDirection(dir.Normalize());
            }
            var group = this as GroupItem;
            if (group != null)
                foreach (var child in group.Children)
                    child.Transform(transform);
        }
    }
}
