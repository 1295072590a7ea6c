// Stand-in for Syncfusion's FindParentElementOfType extension (Syncfusion.Windows.Controls.Grid): the
// nearest visual ancestor of a type, as GetVisualParent finds it.
using System.Windows;

namespace Syncfusion.Windows.Controls.Grid
{
    public static partial class VisualExtensions
    {
        public static T FindParentElementOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            return element.GetVisualParent<T>();
        }
    }
}
