using System.Windows;

namespace Autodesk.Pelvotor.Gui.Roamer
{
namespace PropsPanel
{


/// <summary>
/// To work around the awkwardness of data binding properties in a
/// GridView: pick up the property name from the binding, and use
/// it as a property to be sorted by in the list model.
/// </summary>
public static class ListSorter
{
    /// <summary>
    /// Reads the name of the property a list column sorts by.
    /// </summary>
    public static string GetPropertyName(DependencyObject obj)
    {
        return (string)obj.GetValue(PropertyNameProperty);
    }

    /// <summary>
    /// Sets the sort property name on a column, normally from XAML.
    /// </summary>
    public static void SetPropertyName(DependencyObject obj, string value)
    {
        obj.SetValue(PropertyNameProperty, value);
    }

    // Using a DependencyProperty as the backing store for PropertyName.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty PropertyNameProperty =
        DependencyProperty.RegisterAttached("PropertyName", typeof(string), typeof(ListSorter), new FrameworkPropertyMetadata(null));
}

}
}
