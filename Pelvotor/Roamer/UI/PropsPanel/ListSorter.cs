/*
 * Holds a column's sort key as an attached string property. The key is set on each grid column,
 * and the property list reads it back to build sort descriptions and to find the name and value
 * columns.
 */
using System;
using  System.Windows;
using  System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
  public static class ListSorter
  {
    public static String
    GetPropertyName(
      System.Windows.DependencyObject obj)
    {
      return (String)obj.GetValue(PropertyNameProperty);
    }

    public static void
    SetPropertyName(
      System.Windows.DependencyObject obj,
      String value)
    {
      obj.SetValue(PropertyNameProperty, value);
    }

    public static readonly
    System.Windows.DependencyProperty PropertyNameProperty =
    DependencyProperty.RegisterAttached(
    "PropertyName",
    typeof(String),
    typeof(ListSorter),
    new FrameworkPropertyMetadata((PropertyChangedCallback)null));
  }
}
