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

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcOpFindCacheApi
    {
        /// <summary>The type of the property's first value in the document; None where no item has it.</summary>
        public static VariantDataType GetPropertyType(PelvoTor.clr.LcOpState state, NamedConstant category, NamedConstant property)
        {
            bool loaded = false;
            var value = FindValuesForProperty(state, category, property, LcOpFindCacheEnumValidateMode.Actual, ref loaded).FirstOrDefault();
            return value == null ? VariantDataType.None : value.DataType;
        }
    }
}
