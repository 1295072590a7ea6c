// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpFindCacheApi, the engine's index of what a
// document's items hold, for the find dialogs: the property categories, the properties of a category
// and the values of a property, read from the main document's items (each once, in the order met).
// The stand-in reads them all every time, so it has always loaded everything.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcOpFindCacheApi
    {
        /// <summary>The element class of the find cache (whose changes state watchers report).</summary>
        public static PelvoTor.clr.LcOpElementClass GetElementClass()
        {
            return RenderDocumentElements.ClassOf<FindCacheElement>();
        }

        private sealed class FindCacheElement
        {
        }

        private static IEnumerable<PropertyCategory> Categories(PelvoTor.clr.LcOpState state)
        {
            return Application.MainDocument.Models.RootItemDescendantsAndSelf.SelectMany(i => i.PropertyCategories);
        }

        public static NamedConstantCollection FindCategories(PelvoTor.clr.LcOpState state, LcOpFindCacheEnumValidateMode mode, ref bool loadedEverything)
        {
            var result = new NamedConstantCollection();
            foreach (var category in Categories(state))
            {
                if (!result.Any(c => c.UserEquals(category.CombinedName)))
                    result.Add(category.CombinedName);
            }
            loadedEverything = true;
            return result;
        }

        public static NamedConstantCollection FindPropertiesForCategory(PelvoTor.clr.LcOpState state, NamedConstant category, LcOpFindCacheEnumValidateMode mode, ref bool loadedEverything)
        {
            var result = new NamedConstantCollection();
            foreach (var property in Categories(state).Where(c => c.CombinedName.UserEquals(category)).SelectMany(c => c.Properties))
            {
                if (!result.Any(p => p.UserEquals(property.CombinedName)))
                    result.Add(property.CombinedName);
            }
            loadedEverything = true;
            return result;
        }

        public static VariantDataCollection FindValuesForProperty(PelvoTor.clr.LcOpState state, NamedConstant category, NamedConstant property, LcOpFindCacheEnumValidateMode mode, ref bool loadedEverything)
        {
            var result = new VariantDataCollection();
            foreach (var value in Categories(state).Where(c => c.CombinedName.UserEquals(category))
                .SelectMany(c => c.Properties).Where(p => p.CombinedName.UserEquals(property)).Select(p => p.Value))
            {
                if (value != null && !result.Contains(value))
                    result.Add(value);
            }
            loadedEverything = true;
            return result;
        }
    }
}
