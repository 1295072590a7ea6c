// Stand-in for the Syncfusion WPF tree view (Syncfusion.UI.Xaml.TreeView.SfTreeView, xmlns
// http://schemas.syncfusion.com/wpf): an items control that keeps its selected item and raises the
// selection-changed and double-tap events the program listens to. Called members only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.TreeView")]

namespace Syncfusion.UI.Xaml.TreeView
{
    public partial class TreeViewNode
    {
        public object Content { get; set; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; } = new List<object>();
        public IList<object> RemovedItems { get; } = new List<object>();
    }

    public class ItemDoubleTappedEventArgs : EventArgs
    {
        public TreeViewNode Node { get; set; }
        public bool Handled { get; set; }
    }

    public partial class SfTreeView : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(SfTreeView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            nameof(SelectionMode), typeof(SelectionMode), typeof(SfTreeView), new PropertyMetadata(SelectionMode.Single));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<ItemDoubleTappedEventArgs> ItemDoubleTapped;

        /// <summary>
        /// Raised for the selected item wherever the double click lands, not for the node under the
        /// pointer as in Syncfusion.
        /// </summary>
        protected override void OnMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (SelectedItem != null)
            {
                ItemDoubleTapped?.Invoke(this, new ItemDoubleTappedEventArgs { Node = new TreeViewNode { Content = SelectedItem } });
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (SfTreeView)d;
            var args = new ItemSelectionChangedEventArgs();
            if (e.NewValue != null)
            {
                args.AddedItems.Add(e.NewValue);
            }

            if (e.OldValue != null)
            {
                args.RemovedItems.Add(e.OldValue);
            }

            tree.SelectionChanged?.Invoke(tree, args);
        }
    }
}
