using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.VM.Controls;


namespace Autodesk.Pelvotor.Bim360.Views
{
	/// <summary>
	/// Interaction logic to manage the appearance of the UserControl.
	/// </summary>
	public partial class SharedViewsPanel : UserControl
	{
		public SharedViewsPanel()
		{
			InitializeComponent();

			SharedViewsTree.SelectedItemChanged += SharedViewsTree_SelectedItemChanged;
		}

		/// <summary>
		/// Every change of selection scrolls the new item into view, including selections made in
		/// code.
		/// </summary>
		private void SharedViewsTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// If the new selected item is not null, then the view item is ensured it is visible

			if (e.NewValue != null)
				ViewHelper.ViewTree_ScrollItemIntoView(SharedViewsTree, e.NewValue as ViewTreeItemVM);
		}

		#region Pane interaction
		/// <summary>
		/// Any mouse or key input in the panel reaches the pane view model before child controls
		/// handle it.
		/// </summary>
		private void SharedViewsPanelControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			(this.DataContext as ViewsPaneVM).OnPaneInteraction();
		}

		private void SharedViewsPanelControl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			(this.DataContext as ViewsPaneVM).OnPaneInteraction();
		}
		#endregion
	}
}
