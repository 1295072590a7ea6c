// Written (no file holds it): groups the property rows of a list by their category.
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    public class CategoryGroupDescription : PropertyGroupDescription
    {
        public CategoryGroupDescription() : base("CategoryDisplayName") { }
    }
}
