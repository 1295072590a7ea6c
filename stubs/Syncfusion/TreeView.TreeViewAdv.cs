// Stand-in for more of the Syncfusion WPF tree views (SfTreeView's nodes, multi-selection, editing and
// drag/drop events; Syncfusion.Windows.Tools.Controls.TreeViewAdv and its item containers). Paid library,
// not served. Called members only; the nodes mirror the items the tree is given.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.TreeView.Engine;

namespace Syncfusion.UI.Xaml.TreeView.Engine
{
    public class TreeViewNodeCollection : List<TreeViewNode> { }

    public enum NotificationSubscriptionMode { None = 0, CollectionChange = 1, PropertyChange = 2 }

    public enum ScrollToPosition { MakeVisible, Start, Center, End }
}

namespace Syncfusion.UI.Xaml.TreeView
{
    public partial class TreeViewNode
    {
        public TreeViewNodeCollection ChildNodes { get; } = new TreeViewNodeCollection();
    }

    public enum DropPosition { None, DropAbove, DropBelow, DropAsChild, DropHere }

    public class NodeExpandingCollapsingEventArgs : EventArgs
    {
        public TreeViewNode Node { get; set; }
        public bool Cancel { get; set; }
    }

    public class TreeViewItemBeginEditEventArgs : EventArgs
    {
        public TreeViewNode Node { get; set; }
        public bool Cancel { get; set; }
    }

    public class TreeViewItemEndEditEventArgs : EventArgs
    {
        public TreeViewNode Node { get; set; }
    }

    public class TreeViewItemDragOverEventArgs : EventArgs
    {
        public object DragSource { get; set; }
        public IList<TreeViewNode> DraggingNodes { get; set; }
        public TreeViewNode TargetNode { get; set; }
        public DropPosition DropPosition { get; set; }
        public IDataObject Data { get; set; }
    }

    public class TreeViewItemDroppingEventArgs : TreeViewItemDragOverEventArgs
    {
        public bool Handled { get; set; }
    }

    public partial class SfTreeView
    {
        public ObservableCollection<object> SelectedItems { get; set; } = new ObservableCollection<object>();
        public object CurrentItem { get; set; }
        public bool AllowEditing { get; set; }
        public bool AllowDragging { get; set; }
        public NotificationSubscriptionMode NotificationSubscriptionMode { get; set; }

        /// <summary>
        /// Built anew on every get from the top-level items, with no child nodes, unlike
        /// Syncfusion's persistent node collection.
        /// </summary>
        public TreeViewNodeCollection Nodes
        {
            get
            {
                var nodes = new TreeViewNodeCollection();
                if (ItemsSource != null)
                {
                    nodes.AddRange(ItemsSource.Cast<object>().Select(i => new TreeViewNode { Content = i }));
                }

                return nodes;
            }
        }

        public event EventHandler<NodeExpandingCollapsingEventArgs> NodeCollapsing;
        public event EventHandler<TreeViewItemBeginEditEventArgs> ItemBeginEdit;
        public event EventHandler<TreeViewItemEndEditEventArgs> ItemEndEdit;
        public event EventHandler<TreeViewItemDragOverEventArgs> ItemDragOver;
        public event EventHandler<TreeViewItemDroppingEventArgs> ItemDropping;

        public TreeViewNode GetNodeAt(Point point) => null;

        public void BeginEdit(TreeViewNode node) => ItemBeginEdit?.Invoke(this, new TreeViewItemBeginEditEventArgs { Node = node });

        public void EndEdit(TreeViewNode node) => ItemEndEdit?.Invoke(this, new TreeViewItemEndEditEventArgs { Node = node });

        /// <summary>
        /// This stub neither scrolls nor expands, unlike Syncfusion; it only sets CurrentItem.
        /// </summary>
        public void BringIntoView(object item, bool canExpand = false, bool canScrollToPosition = false, ScrollToPosition position = ScrollToPosition.MakeVisible)
        {
            CurrentItem = item;
        }
    }
}

namespace Syncfusion.Windows.Tools.Controls
{
    public class ExpandedCollapsedEventArgs : RoutedEventArgs
    {
        public TreeViewItemAdv Item { get; set; }
    }

    public class TreeViewItemAdv : HeaderedItemsControl
    {
        public bool IsSelected { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsInEditMode { get; set; }
    }

    public class TreeViewAdv : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(TreeViewAdv), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();
        public double AutoScrollStartDistance { get; set; } = 20;
        public ScrollViewer ScrollHost { get; } = new ScrollViewer();

        public event EventHandler<ExpandedCollapsedEventArgs> Collapsed;
        public event SelectionChangedEventHandler SelectionChanged;

        public TreeViewItemAdv GetContainerFromItem(object item) => ItemContainerGenerator.ContainerFromItem(item) as TreeViewItemAdv;

        public void BringIntoView(TreeViewItemAdv item) => item?.BringIntoView();

        protected override DependencyObject GetContainerForItemOverride() => new TreeViewItemAdv();
    }
}
