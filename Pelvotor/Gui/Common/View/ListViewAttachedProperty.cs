/*
 * Enforces a minimum width on the columns of a ListView's GridView. Setting the attached value on
 * a ListView registers a Loaded handler. Each time the list loads, that handler raises any column
 * narrower than the minimum and watches the column's ActualWidth. When a column is later resized
 * below the minimum, it is pushed back up.
 */
namespace Autodesk.Pelvotor.Gui.Common.View
{
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Controls;

  public static class ListViewAttachedProperty
  {
    public static readonly DependencyProperty GridViewMinColumnWidthProperty =
        DependencyProperty.RegisterAttached("GridViewMinColumnWidth", typeof(double),
        typeof(ListViewAttachedProperty), new PropertyMetadata((s, e) =>
        {
          var list_view = s as ListView;

          if (list_view != null)
          {
            // The check runs on Loaded rather than when the value is set, so the GridView and its
            // columns are in place before they are inspected.
            list_view.Loaded += (lvs, lve) =>
            {
              var view = list_view.View as GridView;
              if (view != null)
              {
                foreach (var column in view.Columns)
                {
                  SetMinWidth(list_view, column);
                  ((INotifyPropertyChanged)column).PropertyChanged += (cs, ce) =>
                  {
                    if (ce.PropertyName == nameof(column.ActualWidth))
                    {
                      SetMinWidth(list_view, column);
                    }
                  };
                }
              }
            };
          }
        }));

    /// <summary>
    /// Compares the column's Width, not its ActualWidth. An auto-sized column has a Width of NaN,
    /// and NaN &lt; 50 is false, so such a column is left unchanged.
    /// </summary>
    private static void SetMinWidth(ListView listView, GridViewColumn column)
    {
      var min = (double)listView.GetValue(GridViewMinColumnWidthProperty);
      if (column.Width < min)
      {
        column.Width = min;
      }
    }

    public static double GetGridViewMinColumnWidth(DependencyObject obj)
    {
      return (double)obj.GetValue(GridViewMinColumnWidthProperty);
    }

    public static void SetGridViewMinColumnWidth(DependencyObject obj, double value)
    {
      obj.SetValue(GridViewMinColumnWidthProperty, value);
    }
  }
}
