namespace Autodesk.Pelvotor.Gui.Common.View
{
  using System.Windows;

  /// <summary>
  /// See "http://stackoverflow.com/questions/5770449/contextmenu-and-binding-issue/".
  /// </summary>
  public static class ContextMenuServiceExtensions
  {
    /// <summary>
    /// The attached property is registered here rather than in a field initializer, so
    /// DataContextProperty is assigned before any getter or setter can run.
    /// </summary>
    static ContextMenuServiceExtensions()
    {
      DataContextProperty = DependencyProperty.RegisterAttached(
         "DataContext",
         typeof(object),
         typeof(ContextMenuServiceExtensions),
         new UIPropertyMetadata(DataContextChanged));
    }

    public static DependencyProperty DataContextProperty { get; private set; }

    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static object GetDataContext(DependencyObject obj)
    {
      return obj.GetValue(DataContextProperty);
    }

    public static void SetDataContext(DependencyObject obj, object value)
    {
      obj.SetValue(DataContextProperty, value);
    }

    private static void DataContextChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
      var element = (FrameworkElement)d;
      // A ContextMenu does not inherit DataContext through the element tree, so the value is
      // pushed to it here. Elements with no ContextMenu when the value changes are skipped.
      if (element.ContextMenu != null)
      {
        element.ContextMenu.DataContext = GetDataContext(element);
      }
    }
  }
}
