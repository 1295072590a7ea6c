/*
 * Defines two attached properties used by list sorting. PropertyName holds the item property that
 * a column sorts by. State holds a ListSortingUtility instance as sorting state.
 * ListSortingUtility reads PropertyName from the clicked header's column.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public static class ListSorter
    {
        /// <summary>
        /// Defaults to null, and SortByColumn ignores clicks on a column without this value, so
        /// such a column stays unsortable.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.RegisterAttached("PropertyName", typeof(string), typeof(ListSorter), new FrameworkPropertyMetadata(null));
        public static string GetPropertyName(DependencyObject obj)
        {
            return (string)obj.GetValue(PropertyNameProperty);
        }

        public static void SetPropertyName(DependencyObject obj, string value)
        {
            obj.SetValue(PropertyNameProperty, value);
        }

        public static readonly DependencyProperty StateProperty = DependencyProperty.RegisterAttached("State", typeof(ListSortingUtility), typeof(ListSorter), new FrameworkPropertyMetadata(null));
        public static ListSortingUtility GetState(DependencyObject obj)
        {
            return (ListSortingUtility)obj.GetValue(StateProperty);
        }

        public static void SetState(DependencyObject obj, ListSortingUtility value)
        {
            obj.SetValue(StateProperty, value);
        }
    }
}
