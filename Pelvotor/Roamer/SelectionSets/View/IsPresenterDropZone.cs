/*
 * Defines an attached boolean property, Active, that any DependencyObject can carry; GetActive and
 * SetActive read and write it through the WPF property system.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View
{
    internal static class IsPresenterDropZone
    {
        public static DependencyProperty ActiveProperty { get; private set; }
        static IsPresenterDropZone()
        {
            // Registered without metadata, so an element that never had it set reads false.
            ActiveProperty = DependencyProperty.RegisterAttached("Active", typeof(bool), typeof(IsPresenterDropZone));
        }
        public static bool GetActive(DependencyObject obj)
        {
            return (bool)obj.GetValue(ActiveProperty);
        }
        public static void SetActive(DependencyObject obj, bool value)
        {
            obj.SetValue(ActiveProperty, value);
        }
    }
}
