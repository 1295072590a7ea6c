/*
 * Adapts saved items to ITreeIterator so a tree view can walk them. Each node wraps one SavedItem
 * and reports its display name, an icon file chosen by the item's icon mapping, and new child
 * nodes for folder contents. A disposed item is treated as absent, so the name, icon, children and
 * path then fall back to empty or null. The node's index path from the root is computed on first
 * request and cached.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    public class SavedItemTreeIterator : ITreeIterator
    {
        private List<int> m_item_path;
        private SavedItem m_saved_item;

        public SavedItemTreeIterator(SavedItem savedItem)
        {
            SavedItem = savedItem;
        }

        public virtual string Name
        {
            get
            {
                if (SavedItem != null)
                    return SavedItem.DisplayName;

                return String.Empty;
            }
        }

        public bool HasIcon
        {
            get
            {
                return !String.IsNullOrEmpty(Icon);
            }
        }

        public virtual string Icon
        {
            get
            {
                if (SavedItem != null)
                {
                    // The item's icon mapping picks the file; HasIcon is true only when a
                    // non-empty path comes back.
                    return GetSavedItemImageFilePath(LcOpSavedItem.GetIconMapping(SavedItem));
                }

                return String.Empty;
            }
        }

        public virtual IEnumerable<ITreeIterator> GetChildren()
        {
            // Returns null for a missing item and for any non-folder. A folder yields a new list
            // with one new iterator per child, in order, and that list may be empty.
            if (SavedItem == null)
                return null;

            if (SavedItem is FolderItem)
            {
                List<ITreeIterator> children = new List<ITreeIterator>();
                FolderItem folder = SavedItem as FolderItem;

                for (int i = 0; i < folder.Children.Count; ++i)
                {
                    SavedItemTreeIterator child = new SavedItemTreeIterator(folder.Children[i]);
                    children.Add(child);
                }
                return children;
            }

            return null;
        }

        public virtual bool CanSelect
        {
            get
            {
                return true;
            }
        }

        public List<int> ItemPath
        {
            get
            {
                // Cached on first read. A null result is not cached, so it is recomputed on each
                // access.
                if (m_item_path == null)
                {
                    m_item_path = GetItemPath();
                }
                return m_item_path;
            }
        }

        public virtual bool HasChildren
        {
            get
            {
                // True only for a live group with at least one child.
                GroupItem group = SavedItem as GroupItem;
                if (group != null && group.Children.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        public SavedItem SavedItem
        {
            get
            {
                // A disposed item reads as null, so callers never touch the disposed object
                // through this property.
                if (m_saved_item != null && !m_saved_item.IsDisposed)
                    return m_saved_item;
                return null;
            }
            private set
            {
                m_saved_item = value;
            }
        }

        public virtual ITreeIterator GetTreeIterator(SavedItem savedItem)
        {
            // Null input gives null rather than an empty iterator.
            if (savedItem == null)
                return null;

            return new SavedItemTreeIterator(savedItem);
        }

        /// <summary>
        /// Maps the icon kind to a file name, then looks for it in the Images resource folder. A
        /// kind not listed leaves the file name empty. Whatever path FindDataFile returns through
        /// its out parameter is passed back; the path starts out empty.
        /// </summary>
        static public string GetSavedItemImageFilePath(LcOpSavedItemCommentImage savedItemImageType)
        {
            string savedItemImageFile = string.Empty;

            switch (savedItemImageType)
            {
                case LcOpSavedItemCommentImage.eIMAGE_ANIMATION:
                    {
                        savedItemImageFile = "SavedItem_Animation.ico";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_ORTHOGRAPHIC:
                    {
                        savedItemImageFile = "SavedItem_Viewpoint_Orthographic.ico";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_PERSPECTIVE:
                    {
                        savedItemImageFile = "SavedItem_Viewpoint_Perspective.ico";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_SEARCH_SET:
                    {
                        savedItemImageFile = "SavedItem_Search_Set.png";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_SELECTION_SET:
                    {
                        savedItemImageFile = "SavedItem_Selection_Set.png";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_CUT:
                    {
                        savedItemImageFile = "SavedItem_Cut.ico";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_FOLDER:
                    {
                        savedItemImageFile = "SavedItem_Folder.png";
                        break;
                    }
                case LcOpSavedItemCommentImage.eIMAGE_TAG:
                    {
                        savedItemImageFile = "SavedItem_Tab.ico";
                        break;
                    }
            }

            string savedItemImageFilePath = string.Empty;
            string resourceFolder = "Images";
            LcUResource.FindDataFile(resourceFolder, savedItemImageFile, out savedItemImageFilePath, 60u);
            return savedItemImageFilePath;
        }

        /// <summary>
        /// Fills a native path vector with MakePath, then copies its entries in order into a
        /// managed list. Returns null when there is no live item.
        /// </summary>
        protected virtual List<int> GetItemPath()
        {
            if (this.SavedItem == null)
                return null;

            SavedItemPathInt pathVec = new SavedItemPathInt();
            LcOpSavedItem.MakePath(this.SavedItem, pathVec);
            List<int> itemPath = new List<int>();
            for (int i = 0; i < pathVec.Size(); ++i)
            {
                itemPath.Add(pathVec.ItemAt(i));
            }

            return itemPath;
        }
    }
}
