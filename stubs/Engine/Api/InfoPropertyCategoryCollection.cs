// Host API stand-in: Autodesk.Pelvotor.Api.InfoPropertyCategoryCollection, a sheet's information property
// categories.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public partial class InfoPropertyCategoryCollection : Collection<InfoPropertyCategory>
    {
    }
}
