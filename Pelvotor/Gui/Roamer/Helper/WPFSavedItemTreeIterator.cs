// The program's own class WPFSavedItemTreeIterator (no file holds it), written from its caller
// NWRibbonTreeCombo: a tree-combo node over a saved item (a saved viewpoint or its folder) whose icon
// comes as a WPF image, the saved item's own icon, rather than as an icon file.
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer.Helper
{
    public class WPFSavedItemTreeIterator : ITreeIterator
    {
        private ImageSource m_image;
        private bool m_image_made;

        public WPFSavedItemTreeIterator(SavedItem savedItem)
        {
            SavedItem = savedItem;
        }

        public SavedItem SavedItem { get; }

        public string Name => SavedItem?.DisplayName ?? string.Empty;

        /// <summary>The saved item's icon, 16 by 16.</summary>
        public ImageSource ImageSource
        {
            get
            {
                if (!m_image_made && SavedItem != null)
                {
                    m_image = IconsHelper.MakeIcon(SavedItem, 16, 16);
                    m_image_made = true;
                }

                return m_image;
            }
        }

        public bool HasIcon => ImageSource != null;

        /// <summary>The icon comes as ImageSource; there is no icon file.</summary>
        public string Icon => null;

        public virtual bool CanSelect => true;

        public virtual bool HasChildren => SavedItem is GroupItem group && group.Children.Count > 0;

        public virtual IEnumerable<ITreeIterator> GetChildren()
        {
            var children = new List<ITreeIterator>();
            if (SavedItem is GroupItem group)
            {
                foreach (SavedItem child in group.Children)
                {
                    children.Add(new WPFSavedItemTreeIterator(child));
                }
            }

            return children;
        }

        /// <summary>The node over another saved item of the same tree (a derived tree makes its own kind).</summary>
        public virtual ITreeIterator GetTreeIterator(SavedItem savedItem)
        {
            return savedItem == null ? null : new WPFSavedItemTreeIterator(savedItem);
        }

        /// <summary>1-based positions from the top folder down to this item.</summary>
        public List<int> ItemPath
        {
            get
            {
                var path = new List<int>();
                SavedItem item = SavedItem;
                while (item != null && item.Parent != null)
                {
                    path.Insert(0, item.Parent.Children.IndexOf(item) + 1);
                    item = item.Parent;
                }

                return path;
            }
        }
    }
}
