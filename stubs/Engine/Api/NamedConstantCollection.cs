// Engine stand-in: Autodesk.Pelvotor.Api.NamedConstantCollection.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class NamedConstantCollection : Collection<NamedConstant>
    {
    }
}
