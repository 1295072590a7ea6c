// Engine stand-in: LcOpFindCacheApi.FindAllProperties (partial), every property name the find cache
// holds for the document's items, as the property set editor loads them.
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcOpFindCacheApi
    {
        public static NamedConstantCollection FindAllProperties(PelvoTor.clr.LcOpState state)
        {
            var result = new NamedConstantCollection();
            foreach (var property in Categories(state).SelectMany(c => c.Properties))
            {
                if (!result.Any(p => p.UserEquals(property.CombinedName)))
                    result.Add(property.CombinedName);
            }
            return result;
        }
    }
}
