// Host API stand-in: Autodesk.Pelvotor.Api.GroupItem, a saved item that holds other saved items.
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public abstract class GroupItem : SavedItem
    {
        protected GroupItem()
        {
            Children = new SavedItemCollection(this);
        }

        public SavedItemCollection Children { get; private set; }

        public override bool IsGroup
        {
            get { return true; }
        }

        protected override void CopyContentsTo(SavedItem copy)
        {
            var group = (GroupItem)copy;
            foreach (var child in Children)
                group.Children.Add(child.CreateCopy());
        }

        /// <summary>Renames this item, if another child of the group has its name, to "Name 1", "Name 2" ….</summary>
        public void MakeDisplayNameUnique(GroupItem group)
        {
            string baseName = DisplayName ?? string.Empty;
            string name = baseName;
            for (int n = 1; group.Children.Any(c => c != this && c.DisplayName == name); ++n)
                name = baseName + " " + n;
            DisplayName = name;
        }
    }
}
