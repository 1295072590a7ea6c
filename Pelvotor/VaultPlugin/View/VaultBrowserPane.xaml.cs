/*
 * Code-behind for the browser pane. It closes the filter popup when a filter is applied, and it
 * makes a right-click select the tree item under the pointer before a context menu opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.VaultPlugin.View
{
	using Application;
	using Framework;
	using VM;

	using VDF = Autodesk.DataManagement.Client.Framework;
	using VF = Autodesk.DataManagement.Client.Framework.Vault;
	using VCF = Autodesk.Connectivity.WebServices;

	/// <summary>
	/// Interaction logic for VaultBrowser.xaml
	/// </summary>
	public partial class VaultBrowserPane : UserControl
	{
		public VaultBrowserPane()
		{
			InitializeComponent();
		}

		#region Event Handlers
		private void OnFilter(object sender, RoutedEventArgs e)
		{
			this.m_filters_popup.IsOpen = false;
		}
		#endregion

		#region Tree View Events
		private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The click's original source is usually an element inside the item's template, so the
			// item is found by climbing TemplatedParent links rather than the visual tree.
			TreeViewItem selected = GetTemplatedAncestor<TreeViewItem>(e.OriginalSource as FrameworkElement);
			if( selected != null)
			{
				selected.IsSelected = true;
			}
		}


		/// <summary>
		/// Returns the element itself when it is a T; otherwise it recurses through TemplatedParent
		/// until a T is found or the chain ends in null.
		/// </summary>
		private T GetTemplatedAncestor<T>( FrameworkElement element) where T : FrameworkElement
		{
			if (element is T )
			{
				return element as T;
			}

			FrameworkElement ancestor = element.TemplatedParent as FrameworkElement;
			if (ancestor != null)
			{
				return this.GetTemplatedAncestor<T>(ancestor);
			}

			return null;
		}

		#endregion

	}//end of class VaultBrowserPane
}
