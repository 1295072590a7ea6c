using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    /// <summary>
    /// UI element helpers
    /// </summary>
    public static class ViewHelper
    {
        /// <summary>
        /// Scrolls the tree to a folder, or to the tree's selected item when folder is null. Each
        /// level's container is looked up under its parent's container, starting from the root. If
        /// any level has not generated a container, for example an ancestor that is collapsed or
        /// virtualized, the method stops and does not scroll.
        /// </summary>
        public static void FolderTree_ScrollFolderIntoView(TreeView folderTree, FolderVM folder)
        {
            if (folder == null)
            {
                folder = folderTree.SelectedItem as FolderVM;
            }
            if (folder == null)
            {
                return;
            }

            // The list runs from the folder up to the root, so the loop below reads it backwards.
            List<FolderVM> folderPath = new List<FolderVM> { folder };        // reverse list: start at folder and travel to root
            FolderVM pathFolder = folder.ParentFolder;
            while (pathFolder != null)
            {
                folderPath.Add(pathFolder);
                pathFolder = pathFolder.ParentFolder;
            }

            TreeViewItem folderTreeViewItem = null;
            ItemsControl parentItemsControl = folderTree;

            for (int i = folderPath.Count - 1; i >= 0; i--)
            {
                folderTreeViewItem = (TreeViewItem)parentItemsControl.ItemContainerGenerator.ContainerFromItem(folderPath[i]);
                if (folderTreeViewItem == null)
                {
                    return;
                }

                parentItemsControl = folderTreeViewItem;
            }

            if (folderTreeViewItem != null)
            {
                folderTreeViewItem.BringIntoView();
            }
        }

        /// <summary>
        /// The list and project helpers fall back to the selected item. If the item has no
        /// generated container, for example because it is virtualized off screen, they do nothing.
        /// </summary>
        internal static void ModelList_ScrollModelIntoView(ListView modelList, ModelVM model)
        {
            if (model == null)
            {
                model = modelList.SelectedItem as ModelVM;
            }
            if (model == null)
            {
                return;
            }

            ListViewItem treeViewItem = (ListViewItem)modelList.ItemContainerGenerator.ContainerFromItem(model);
            if (treeViewItem != null)
            {
                treeViewItem.BringIntoView();
                // Keyboard focus moves to the row after scrolling, so arrow keys continue from
                // that item.
                Keyboard.Focus(treeViewItem);
            }
        }

        internal static void ProjectList_ScrollProjectIntoView(ListView projectList, ProjectVM project)
        {
            if (project == null)
            {
                project = projectList.SelectedItem as ProjectVM;
            }
            if (project == null)
            {
                return;
            }

            ListViewItem treeViewItem = (ListViewItem)projectList.ItemContainerGenerator.ContainerFromItem(project);
            if (treeViewItem != null)
            {
                treeViewItem.BringIntoView();
                Keyboard.Focus(treeViewItem);
            }
        }

        /// <summary>
        /// Set focus to Models List item in list. If Model is null, then select default item (first one in the list)
        /// </summary>
        internal static void ModelList_FocusOnModel(ListView modelList, ModelVM model)
        {
            if (model == null)
            {
                model = modelList.SelectedItem as ModelVM;
            }
            if (model == null)
            {
                // Still no item! Try and get first in list...
                var allItemsInList = modelList.Items;
                if (allItemsInList.Count > 0)
                {
                    model = allItemsInList[0] as ModelVM;
                }
            }

            // Still no item, set focus on list itself. Done, you can go now.
            if (model == null)
            {
                Keyboard.Focus(modelList);
                return;
            }

            // if still not found, return but don't set focus
            ListViewItem treeViewItem = (ListViewItem)modelList.ItemContainerGenerator.ContainerFromItem(model);
            if (treeViewItem != null)
            {
                Keyboard.Focus(treeViewItem);
            }
        }

        /// <summary>
        /// Set focus to Project List item in list. If Project is null, then select default item (first one in the list)
        /// </summary>
        internal static void ProjectList_FocusOnProject(ListView projectList, ProjectVM project)
        {
            if (project == null)
            {
                project = projectList.SelectedItem as ProjectVM;
            }
            if (project == null)
            {
                var allItemsInList = projectList.Items;
                if (allItemsInList.Count > 0)
                {
                    project = allItemsInList[0] as ProjectVM;
                }
            }

            // Still no item, set focus on list itself. Done, you can go now.
            if (project == null)
            {
                Keyboard.Focus(projectList);
                return;
            }

            // if still not found, return but don't set focus
            ListViewItem treeViewItem = (ListViewItem)projectList.ItemContainerGenerator.ContainerFromItem(project);
            if (treeViewItem != null)
            {
                Keyboard.Focus(treeViewItem);
            }
        }
    }
}
