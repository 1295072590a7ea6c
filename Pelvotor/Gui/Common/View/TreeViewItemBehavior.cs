/*
 * Provides an attached boolean property for TreeViewItem. Setting it to true subscribes a shared
 * static handler to the item's Expanded event, and setting it to false unsubscribes. When the item
 * expands, the handler forces layout and brings the item's visual children into view. No per-item
 * state is kept.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;


namespace Autodesk.Pelvotor.Gui.Common.View
{
	public static class TreeViewItemBehavior
	{
		public static readonly DependencyProperty ScrollIntoViewWhenExpandedProperty =
			DependencyProperty.RegisterAttached("ScrollIntoViewWhenExpanded", typeof(bool), typeof(TreeViewItemBehavior),
									new UIPropertyMetadata(false, OnScrollIntoViewWhenExpandedChanged));

		public static bool GetScrollIntoViewWhenExpanded(TreeViewItem treeViewItem)
		{
			return (bool)treeViewItem.GetValue(ScrollIntoViewWhenExpandedProperty);
		}

		public static void SetScrollIntoViewWhenExpanded(TreeViewItem treeViewItem, bool value)
		{
			treeViewItem.SetValue(ScrollIntoViewWhenExpandedProperty, value);
		}

		static void OnScrollIntoViewWhenExpandedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			TreeViewItem item = depObj as TreeViewItem;
			if (item == null)
				return;
			// Non-bool values are ignored and leave the subscription as it is.
			if (!(e.NewValue is bool))
				return;

			// The change callback fires only when the value actually changes, so each switch to
			// true attaches the handler once and each switch to false detaches it.
			if ((bool)e.NewValue)
				item.Expanded += OnTreeViewItemExpanded;
			else
				item.Expanded -= OnTreeViewItemExpanded;			
		}

		static void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
		{
			// Expanded is a routed event that bubbles up from nested items. This check ignores
			// expansions of descendant items, so each item reacts only to its own expansion.
			if (sender != e.OriginalSource)
				return;
			TreeViewItem item = e.OriginalSource as TreeViewItem;
			if (item != null)
			{
				// Forces a layout pass so that the visuals produced by expanding exist before they
				// are counted.
				item.UpdateLayout();
				int child_count = VisualTreeHelper.GetChildrenCount(item);
				// Children are visited from last to first, so the final BringIntoView call targets
				// the first child. The cast throws if a child is not a FrameworkElement.
				for (int i = child_count - 1; i >= 0; i--)				
				{
					DependencyObject child = VisualTreeHelper.GetChild(item, i);
					((FrameworkElement)child).BringIntoView();					
				}				
			}
		}
	}
}
