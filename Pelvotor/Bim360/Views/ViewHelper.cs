using System.Collections.Generic;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.VM.Controls;


namespace Autodesk.Pelvotor.Bim360.Views
{
	#region ViewHelper (static helper class)
	/// <summary>
	/// The static ViewHandler class implements static helper methods.
	/// </summary>
	public static class ViewHelper
	{
		#region Methods

		/// <summary>
		/// Brings a tree item into view without building the whole tree, going down from the root
		/// through containers that already exist.
		/// </summary>
		public static void ViewTree_ScrollItemIntoView(TreeView viewTree, ViewTreeItemVM treeItem)
		{
			// if the item is not provided, use the currently selected item (this will prevent a widget sizing issue)
			if (treeItem == null)
				treeItem = viewTree.SelectedItem as ViewTreeItemVM;

			if (treeItem == null)
				return;

			// find the view folders between the view and the root
			//
			//  rather than loading the entire tree and trying to find the target, we can take advantage of the tree's 
			//  cascading effect, loading each item as it's parent is loaded, and asking it to 
			//  display each expanded path to the item to be ensured of contact
			List<ViewTreeItemVM> path = new List<ViewTreeItemVM>();
			path.Add(treeItem);
			// Gathers the item and its parent folders, so path ends with the top-level folder and
			// is walked backwards.
			for (var folder = treeItem.ParentFolder; folder != null; folder = folder.ParentFolder)
				path.Add(folder);

			TreeViewItem tree_item = null;
			ItemsControl call_obj = viewTree;
			for (int i = path.Count - 1; i >= 0; i--)
			{
				tree_item = call_obj.ItemContainerGenerator.ContainerFromItem(path[i]) as TreeViewItem;
				// If a container does not exist yet, usually under a collapsed folder, the deepest
				// container found so far is scrolled to instead.
				if (tree_item == null)
				{
					tree_item = call_obj as TreeViewItem;
					break;
				}

				call_obj = tree_item;
			}

			if (tree_item != null)
				tree_item.BringIntoView();
		}

		#endregion
	}
	#endregion
}
