/*
 * Base control for a grid view of property view models that sorts, groups, sizes, copies and
 * searches. Setting Properties feeds the ListView, adds the category grouping and re-applies the
 * last sort. It then queues a column resize, which runs again whenever the list changes size. Sort
 * state is held in static fields, so every instance shares and restores the same column and
 * direction. Context-menu handlers turn the selected rows into clipboard text or into search
 * conditions that are run against the main document, stored as its current search, or saved as a
 * selection set.
 */
using System;
using  System.Collections.Generic;
using System.Collections;
using  System.ComponentModel;
using System.Diagnostics;
using  System.Linq;
using  System.Text;
using  System.Windows;
using  System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using  System.Windows.Threading;
using System.Windows.Media;
using Autodesk.Pelvotor.Api;
using Application = Autodesk.Pelvotor.Api.Application;
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcUSession = PelvoTor.clr.LcUSession;
  public abstract class PropertyListBase : UserControl
  {
    /// <summary>
    /// Any change to this value, including a first assignment, runs OnPropertiesChanged on the
    /// owning instance.
    /// </summary>
    public static readonly DependencyProperty PropertiesProperty = DependencyProperty.Register(
        name: "Properties",
        propertyType: typeof(IEnumerable<IPropertyVM>),
        ownerType: typeof(PropertyListBase),
        typeMetadata: new FrameworkPropertyMetadata((IEnumerable<IPropertyVM>)null, OnPropertiesPropertyChanged));

    /// <summary>
    /// Holds the clicked header's text, which is the value CurrentSortFor compares against.
    /// s_current_sorted_property holds the sort key read from the column.
    /// </summary>
    private static string s_current_sorted_column;
    private static string s_current_sorted_property;
    private static ListSortDirection? s_current_sorted_direction;
    /// <summary>
    /// Cached visible column headers, filled by GetHeaders once the visual tree has generated them.
    /// </summary>
    private List<GridViewColumnHeader> u_headers;
    /// <summary>
    /// Re-evaluated on each read, so the licence check runs every time a binding asks.
    /// </summary>
    public bool AllowSearchCreation => LcUSession.IsModuleLicensed("context_menu_find_object");
    public abstract bool Grouping { get; set; }
    public abstract ListView ListView { get; }

    public IEnumerable<IPropertyVM> Properties
    {
      get { return (IEnumerable<IPropertyVM>)GetValue(PropertiesProperty); }
      set { SetValue(PropertiesProperty, value); }
    }
    private static void OnPropertiesPropertyChanged(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs e)
    {
      (dependencyObject as PropertyListBase).OnPropertiesChanged();
    }

    public DataTemplateSelector HeaderTemplateSelector { get; private set; }

    public PropertyListBase()
    {
      HeaderTemplateSelector = new HeaderTemplateSelector(this);
    }

    /// <summary>
    /// Returns a direction only for the column whose header text was last sorted; every other
    /// column gets null.
    /// </summary>
    public ListSortDirection? CurrentSortFor(string columnName)
    {
      if (columnName == s_current_sorted_column)
      {
        return s_current_sorted_direction;
      }
      return null;
    }
    
    /// <summary>
    /// Ascending maps to the "SortDown" template and Descending to "SortUp"; null gets the plain
    /// header template.
    /// </summary>
    public DataTemplate
    TemplateFor(
      ListSortDirection? sortDirection)
    {
      if (sortDirection != null)
      {
        if (sortDirection == ListSortDirection.Ascending)
        {
          return Resources["HeaderTemplateSortDown"] as DataTemplate;
        }

        return Resources["HeaderTemplateSortUp"] as DataTemplate;
      }

      return Resources["HeaderTemplateNone"] as DataTemplate;
    }

    /// <summary>
    /// Each click on the same header cycles its sort from Ascending to Descending to none. For
    /// example, the first click on an unsorted column sorts Ascending, the second finds that
    /// Ascending description and switches to Descending, and the third leaves no sort.
    /// </summary>
    protected void
    SortByColumn(
      object sender,
      RoutedEventArgs e)
    {
      // Reset the current remembered sort settings so that it's not re-applied if the user searched before choosing to sort
      s_current_sorted_column = null;
      s_current_sorted_property = null;

      ListView lView = sender as ListView;

      if (lView == null)
      {
        return;
      }

      ItemCollection items = lView.Items;

      if (items == null)
      {
        return;
      }

      GridViewColumnHeader header = e.OriginalSource
      as GridViewColumnHeader;

      if (header == null)
      {
        return;
      }

      if (header.Role != GridViewColumnHeaderRole.Normal)
      {
        return;
      }

      String property_name = ListSorter.GetPropertyName(header.Column);

      if (property_name == null)
      {
        return;
      }

      ListSortDirection? new_sort_direction
      = ListSortDirection.Ascending;

      // With grouping on, the category sort comes first, so the column's own description sits at
      // index 1.
      int sortDescription = 0;
      if(Grouping)
      {
        sortDescription = 1;
      }

      if (items.SortDescriptions.Count > 0)
      {
        SortDescription current_sort_description =
        items.SortDescriptions[sortDescription];

        if (current_sort_description.PropertyName == property_name)
        {
          if (current_sort_description.Direction
          == ListSortDirection.Ascending)
          {
            new_sort_direction
            = ListSortDirection.Descending;
          }
          else
          {
            new_sort_direction = null;
          }
        }

        // The old descriptions are cleared before the new one is added, so only one column is ever
        // sorted.
        items.SortDescriptions.Clear();
      }

      // Every header is reset to the plain template before the clicked header alone gets its
      // arrow.
      GetHeaders();
      foreach (GridViewColumnHeader h in u_headers)
      {
         h.ContentTemplate = Resources["HeaderTemplateNone"] as DataTemplate;
      }

      if (new_sort_direction != null)
      {
        // The category sort uses the same direction as the column, so the groups flip order along
        // with their rows.
        if (Grouping)
        {
          items.SortDescriptions
          .Add(new SortDescription(
              "CategoryDisplayName",
              (ListSortDirection)new_sort_direction));
        }
        items.SortDescriptions
        .Add(new SortDescription(
            property_name,
            (ListSortDirection)new_sort_direction));
      }

      header.ContentTemplate = TemplateFor(new_sort_direction);
      // The column and property are stored even when the direction is null; OnPropertiesChanged
      // re-applies a sort only when the direction is non-null.
      s_current_sorted_column = header.Content.ToString();
      s_current_sorted_property = property_name;
      s_current_sorted_direction = new_sort_direction;

      // Keeps the selected row visible after the rows have been reordered.
      if (lView.SelectedItem != null)
      {
        lView.ScrollIntoView(lView.SelectedItem);
      }
    }

    private void
    OnPropertiesChanged()
    {
      ListView.ItemsSource = Properties;

      // The category group description is added only once, even though this runs on every
      // Properties change.
      if (Grouping
      && (!ListView.Items.GroupDescriptions.Any()))
      {
        ListView.Items.GroupDescriptions.Add(item: new CategoryGroupDescription());
      }

      // Re-apply previous sorting
      if (!String.IsNullOrEmpty(s_current_sorted_column) && s_current_sorted_direction != null)
      {
        ListView.Items.SortDescriptions.Clear();

        if (Grouping)
        {
          ListView.Items.SortDescriptions
            .Add(new SortDescription(
                "CategoryDisplayName",
                (ListSortDirection)s_current_sorted_direction));
        }
        ListView.Items.SortDescriptions
          .Add(new SortDescription(
              s_current_sorted_property,
              (ListSortDirection)s_current_sorted_direction));
      }

      // Forces a layout pass while headers are not yet cached, so that the header elements exist
      // in the visual tree.
      if(u_headers == null || u_headers.Count == 0)
      {
        ListView.UpdateLayout();
      }
      // The resize is queued at Render priority so that it runs after the new items have been laid
      // out.
      Dispatcher.BeginInvoke(new Action(
          () => ResizeColumns()), DispatcherPriority.Render);
    }

    /// <summary>
    /// Auto-sizes every column, caps the name column, then gives the value column whatever width
    /// remains.
    /// </summary>
    protected void ResizeColumns()
    {
      // With no items or while hidden there is nothing to measure, so the current widths are kept.
      if (ListView.Items.Count == 0
        || this.Visibility != Visibility.Visible)
      {
        return;
      }

      GetHeaders();

      if (!u_headers.Any())
      {
        return;
      }

      GridView gv = ListView.View as GridView;
      GridViewColumn nameCol = null;
      GridViewColumn valueStrCol = null;
      foreach (GridViewColumn col in gv.Columns)
      {
        col.Width = 0; // Set width before forcing it to be calculated so that the pre-set width doesn't matter
        // NaN makes the column auto-size to its content.
        col.Width = Double.NaN;
        string property_name = ListSorter.GetPropertyName(col);
        if (property_name == "ValueStr")
        {
          valueStrCol = col;
        }
        else if (property_name == "Name")
        {
          nameCol = col;
        }
      }

      if (valueStrCol != null && nameCol != null)
      {
        ListView.UpdateLayout();

        // Size the name column and calculate the rest of the available size, then set the value column to the remaining size, if still above 0
        double maxNameWidth = ListView.ActualWidth * 0.4;
        if (nameCol.ActualWidth > maxNameWidth)
        {
          nameCol.Width = maxNameWidth;
          ListView.UpdateLayout();
        }

        double others = 0;

        // Adds up the widths of every header except the value column, plus the horizontal padding
        // of every header, the value column's included.
        foreach (GridViewColumnHeader header in u_headers)
        {
          if (header.Content != valueStrCol.Header)
          {
            others += header.ActualWidth;
          }
          others += header.Padding.Left + header.Padding.Right;
        }

        var scroller = GetVisualChildren<ScrollViewer>(ListView).FirstOrDefault();

        double ourWidth = double.NaN;

        if (scroller != null)
        {
          // The items presenter's width is taken as the usable width inside the scroll viewer.
          ourWidth = ((ItemsPresenter)scroller.Content).ActualWidth;
          if (this.Grouping
            && scroller.ComputedVerticalScrollBarVisibility == Visibility.Visible
            && ourWidth > ListView.ActualWidth)
          {
            // For some reason ScrollablePresenter is not accurate when grouping? including the scrollbar
            ourWidth -= scroller.ScrollableWidth;
          }
        }
        else
        {
          ourWidth = ListView.ActualWidth;
        }

        // For example, 500 usable and 220 taken by the others gives the value column 280. If
        // nothing is left, the value column is set to the full usable width instead.
        var left = ourWidth - others;
        if (left > 0)
        {
          valueStrCol.Width = left;
        }
        else
        {
          valueStrCol.Width = ourWidth;
        }
      }
    }

    /// <summary>
    /// Once a non-empty list has been found it is reused. A lookup that comes back empty is retried
    /// on the next call.
    /// </summary>
    private void GetHeaders()
    {
      // We don't just get these lazily on resizing sooner since at the time the first resize is called (when the properties are updated) we can't get them
      if (u_headers == null || !u_headers.Any())
      {
        u_headers = GetVisualChildren<GridViewColumnHeader>(ListView).Where(h => h.Role != GridViewColumnHeaderRole.Padding).ToList(); // These include padding headers that then have None as the max width.
      }
    }

    /// <summary>
    /// Walks the visual tree depth-first in pre-order and lazily yields every descendant of type T
    /// at any depth.
    /// </summary>
    private static IEnumerable<T> GetVisualChildren<T>(DependencyObject parent) where T : DependencyObject
    {
      var count = VisualTreeHelper.GetChildrenCount(parent);
      for (var i = 0; i < count; i++)
       {
         var child = VisualTreeHelper.GetChild(parent, i);
         if (child is T)
         {
           yield return (T)child;
         }
         foreach (var grandChild in GetVisualChildren<T>(child))
         {
           yield return grandChild;
         }
       }
    }

    /// <summary>
    /// Marking the selection change handled stops it from reaching handlers further up the routed
    /// event path.
    /// </summary>
    protected void
    SelectedItem(
      object sender,
      SelectionChangedEventArgs e)
    {
      e.Handled = true;
    }

    protected void ListResized(object sender, SizeChangedEventArgs e)
    {
      // Resizes only when the size has actually changed, which skips events that report the same
      // size.
      if (e.PreviousSize != e.NewSize)
      {
        // Even if the selection is only changing (in case of a grouped list) this updated the colum width as needed.
        ResizeColumns();
      }
    }

    protected void
    CopyValue(
      object sender,
      RoutedEventArgs e)
    {
      // Copies a value only when exactly one row is selected; zero or several rows copy nothing.
      if (ListView.SelectedItems.Count != 1)
      {
        return;
      }

      var prop = ListView.SelectedItem as IPropertyVM;

      if (prop != null)
      {
        ClipboardUtils.SetText(prop.ValueStr);
      }
    }
    /// <summary>
    /// Each selected row becomes one line of the form "Name:Value", prefixed with "Category/" when
    /// grouping. For example, category A, name B and value 1 give "A/B:1".
    /// </summary>
    protected void
    CopyRows(
      object sender,
      RoutedEventArgs e)
    {
      StringBuilder text = new StringBuilder();

      bool grouping = Grouping;
      foreach (IPropertyVM prop in ListView.SelectedItems.Cast<IPropertyVM>())
      {
        if (grouping)
        {
          text.Append(prop.CategoryName + "/");
        }

        text.AppendLine(prop.Name + ":" + prop.ValueStr);
      }

      ClipboardUtils.SetText(text.ToString());
    }

    protected void
    CopyAll(
      object sender,
      RoutedEventArgs e)
    {
      if (sender is FrameworkElement)
      {
        StringBuilder text = new StringBuilder();
        bool grouping = Grouping;
        // Reads Items, so every row in the view is copied in its current sorted order, not only
        // the selection.
        foreach (IPropertyVM prop in ListView.Items.Cast<IPropertyVM>())
        {
          if(grouping)
          {
            text.Append(prop.CategoryName + "/");
          }

          text.AppendLine(prop.Name + ":" + prop.ValueStr);
        }

        ClipboardUtils.SetText(text.ToString());
      }
    }

    /// <summary>
    /// Writes tab-separated text: a header row taken from the name and value column headers, then
    /// one row per item.
    /// </summary>
    protected void
    CopyCSV(
      object sender,
      RoutedEventArgs e)
    {
      if (sender is FrameworkElement)
      {
        StringBuilder text = new StringBuilder();
        bool grouping = Grouping;

        GridView gv = ListView.View as GridView;
        GridViewColumn nameCol = null;
        GridViewColumn valueStrCol = null;
        foreach (GridViewColumn col in gv.Columns)
        {
          string property_name = ListSorter.GetPropertyName(col);
          if (property_name == "ValueStr")
          {
            valueStrCol = col;
          }
          else if (property_name == "Name")
          {
            nameCol = col;
          }
        }

        if(grouping)
        {
          // The empty leading cell lines the header row up with the category cell that starts each
          // data row.
          text.Append("\t"); // Leading category column in row
        }
        text.AppendLine(nameCol.Header.ToString() + "\t" + valueStrCol.Header.ToString());

        foreach (IPropertyVM prop in ListView.Items.Cast<IPropertyVM>())
        {
            if (grouping)
          {
            text.Append(prop.CategoryName + "\t");
          }

          text.AppendLine(prop.Name + "\t" + prop.ValueStr);
        }

        ClipboardUtils.SetText(text.ToString());
      }
    }

    /// <summary>
    /// Adds one condition per selected row. Each condition matches the row's category and property
    /// by their combined names and compares the value with the row's data.
    /// </summary>
    private void 
    AddSearchConditions(
      Search search)
    {
      foreach(IPropertyVM prop in ListView.SelectedItems)
      {       
        search.SearchConditions.Add(
         SearchCondition.HasPropertyByCombinedName(prop.Category.CombinedName, prop.Property.CombinedName)
        .EqualValue(prop.Data));
      }
    }

    /// <summary>
    /// Builds the set name from the selected rows, for example "Width: 10; Height: 5".
    /// </summary>
    private string MakeSearchSetName()
    {

      List<string> vals = new List<string>();
      foreach (IPropertyVM prop in ListView.SelectedItems)
      {
        vals.Add(prop.DisplayName + ": " + prop.ValueStr);
      }

      return string.Join("; ", vals);
    }

    /// <summary>
    /// The scope selects everything before the selected rows' conditions are added.
    /// </summary>
    private Search CreateSearch()
    {
      Search search = new Search();
      search.Selection.SelectAll();
      AddSearchConditions(search);
      return search;
    }
    protected void FindMatchingItems(
      object sender,
      RoutedEventArgs e)
    {
      Search search = CreateSearch();

      ModelItemCollection results = new ModelItemCollection();
      try
      {
        // If the search is cancelled, results stays the empty collection created above, so the
        // current selection is left unchanged.
        results = search.FindAll(Application.MainDocument, true);
      }
      catch (CanceledOperationException )
      {
      }

      if(!results.IsEmpty)
      {
        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom(results);
      }
    }

    protected void
    CreateSearch(
      object sender,
      RoutedEventArgs e)
    {
      Search search = CreateSearch();
      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CopyFrom(search);
    }

    protected void
    AddToExistingSearch(
      object sender,
      RoutedEventArgs e)
    {

      // The current search is copied, extended with the new conditions and copied back, which
      // keeps its existing conditions.
      Search search = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CreateCopy();
      AddSearchConditions(search);
      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CopyFrom(search);
    }

    protected void
    CreateSearchSet(
      object sender,
      RoutedEventArgs e)
    {
      Search search = CreateSearch();
      // The set is built from a new search over the selected rows and is named after their values.
      SelectionSet set = new SelectionSet(search);
      set.DisplayName = MakeSearchSetName();
      Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.AddCopy(set); // it appears SelectionSets are the only place with an AddCopy, not just an AddSet, so copy to make sure nothing shenanigans is being done
    }

    protected void OpenLink(object sender, RequestNavigateEventArgs e)
    {
      try
      {
        // Shell execution hands the link's URI to whatever the system has registered for it. Any
        // failure to start is ignored.
        Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
      }
      catch
      {
        // Not every site is open-able...
      }
    }
  }
}
