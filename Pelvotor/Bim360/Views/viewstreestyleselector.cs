using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui.Common.VM.Controls;


namespace Autodesk.Pelvotor.Bim360.Views
{
	/// <summary>
	/// Style selector class to choose the appropriate style to use at runtime when
	/// templating a tree view item (folder versus saved view item).
	/// </summary>
	public class ViewsTreeStyleSelector : System.Windows.Controls.StyleSelector
	{
		public Style FolderStyle { get; set; }
		public Style ViewStyle { get; set; }

		/// <summary>
		/// Folders get FolderStyle and every other tree item gets ViewStyle; items that are not
		/// tree items use the default.
		/// </summary>
		public override Style SelectStyle(object item, DependencyObject container)
		{
			ViewTreeItemVM tree_item = item as ViewTreeItemVM;
			if (tree_item != null)
			{
				if (tree_item is ViewFolderVM)
					return this.FolderStyle;

				return this.ViewStyle;
			}

			return base.SelectStyle(item, container);
		}
	}
}
