// Engine stand-in: Autodesk.Pelvotor.Api.PropertyCategoryCollection, a model item's property
// categories; finds one by its name.
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class PropertyCategoryCollection : Collection<PropertyCategory>
    {
        public PropertyCategory FindCategoryByCombinedName(NamedConstant name)
        {
            return this.FirstOrDefault(c => c.CombinedName.UserEquals(name));
        }
    }
}
