// Engine stand-in: Autodesk.Pelvotor.Api.DataPropertyCollection, the properties of one category; finds
// one by its name.
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class DataPropertyCollection : Collection<DataProperty>
    {
        public DataProperty FindPropertyByCombinedName(NamedConstant name)
        {
            return this.FirstOrDefault(p => p.CombinedName.UserEquals(name));
        }
    }
}
