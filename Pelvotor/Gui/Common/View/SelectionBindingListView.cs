/*
 * Gives ListView a bindable SelectedCollection list that tracks its selected items for a view
 * model. Assigning a list overwrites its contents with the current selection. Later selection
 * changes apply only the differences: removed items are taken out and added items are appended.
 * The list is filled from the selection but never drives it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;


namespace Autodesk.Pelvotor.Gui.Common.View
{
  public class SelectionBindingListView : ListView
  {
    public static readonly DependencyProperty SelectedCollectionProperty =
        DependencyProperty.Register(
            "SelectedCollection",
            typeof(IList),
            typeof(SelectionBindingListView),
            new PropertyMetadata(SelectedCollectionChanged));

    public static IList GetSelectedCollection(DependencyObject obj)
    {
      return (IList)obj.GetValue(SelectedCollectionProperty);
    }

    public static void SetSelectedCollection(DependencyObject obj, IList value)
    {
      obj.SetValue(SelectedCollectionProperty, value);
    }

    public IList SelectedCollection
    {
      get { return GetValue(SelectedCollectionProperty) as IList; }
      set { SetValue(SelectedCollectionProperty, value); }
    }

    /// <summary>
    /// Called on every new value. The target list is emptied before copying, and it stays empty if
    /// the sender is not a ListView.
    /// </summary>
    private static void SelectedCollectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var lv = sender as ListView;
      var targetList = e.NewValue as IList;

      if (targetList != null)
      {
        targetList.Clear();
        if (lv != null)
        {
          foreach (var item in lv.SelectedItems)
          {
            targetList.Add(item);
          }
        }
      }
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      base.OnSelectionChanged(e);
      
      // With a null list bound, nothing is tracked.
      if (e == null || SelectedCollection == null)
        return;

      foreach (var item in e.RemovedItems)
      {
        SelectedCollection.Remove(item);
      }

      foreach (var item in e.AddedItems)
      {
        // Skipping items already present keeps each selected item in the list only once.
        if (!SelectedCollection.Contains(item))
        {
          SelectedCollection.Add(item);
        }
      }
    }
  }
}
