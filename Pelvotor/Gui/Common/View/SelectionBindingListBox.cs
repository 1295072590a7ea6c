/*
 * Extends ListBox with a bindable SelectedCollection list that mirrors the box's selected items,
 * so a view model can follow multi-selection. When a list is assigned, its contents are replaced
 * with the current selection. After that, each selection change removes deselected items from the
 * list and adds newly selected ones. Edits made directly to the list do not change the box's
 * selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;


namespace Autodesk.Pelvotor.Gui.Common.View
{
  public class SelectionBindingListBox : ListBox
  {
    public static readonly DependencyProperty SelectedCollectionProperty =
        DependencyProperty.Register(
            "SelectedCollection",
            typeof(IList),
            typeof(SelectionBindingListBox),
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
    /// Runs on each assignment. The incoming list is cleared even if the sender is not a ListBox,
    /// and a replaced old list keeps its contents.
    /// </summary>
    private static void SelectedCollectionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var lv = sender as ListBox;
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
      
      // If no list is bound, selection changes are ignored.
      if (e == null || SelectedCollection == null)
        return;

      foreach (var item in e.RemovedItems)
      {
        SelectedCollection.Remove(item);
      }

      foreach (var item in e.AddedItems)
      {
        // The Contains check stops duplicates, for example when an item copied in at assignment is
        // reported as added again.
        if (!SelectedCollection.Contains(item))
        {
          SelectedCollection.Add(item);
        }
      }
    }
  }
}
