// Engine stand-in: Autodesk.Pelvotor.Api.VariantDataCollection (the rule parameter values).
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class VariantDataCollection : Collection<VariantData>
    {
    }
}
