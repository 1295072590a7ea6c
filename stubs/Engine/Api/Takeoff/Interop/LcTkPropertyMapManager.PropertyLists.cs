// Engine stand-in: LcTkPropertyMapManager (partial), the model's property categories and properties offered to the
// global map rules: those of the main document's items, each once (by internal name), in the order first met.
// The stand-in hands the whole list at once (reachEnd true).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkPropertyMapManager
    {
        private static IEnumerable<PropertyCategory> DocumentCategories()
        {
            Document doc = Application.MainDocument;
            if (doc == null)
                return Enumerable.Empty<PropertyCategory>();
            return doc.Models.RootItemDescendantsAndSelf.SelectMany(i => i.PropertyCategories);
        }

        private static void Fill(IEnumerable<NamedConstant> names, LcUConstWCharPtrVector internalNames, LcUConstWCharPtrVector displayNames)
        {
            var seen = new HashSet<string>();
            foreach (NamedConstant name in names)
            {
                if (seen.Add(name.Name))
                {
                    internalNames.Add(name.Name);
                    displayNames.Add(name.DisplayName);
                }
            }
        }

        public void GetPropertyCategoryList(LcUConstWCharPtrVector internalNames, LcUConstWCharPtrVector displayNames, ref bool reachEnd, bool addMoreItems)
        {
            Fill(DocumentCategories().Select(c => c.CombinedName), internalNames, displayNames);
            reachEnd = true;
        }

        /// <summary>The internal name of the category shown under that display name, or empty.</summary>
        public string GetCategoryInternalName(string displayName, int checkIndex)
        {
            PropertyCategory category = DocumentCategories().FirstOrDefault(c => c.DisplayName == displayName);
            return category == null ? string.Empty : category.Name;
        }

        public void GetPropertyNameList(NamedConstant category, LcUConstWCharPtrVector internalNames, LcUConstWCharPtrVector displayNames, ref bool reachEnd, bool addMoreItems)
        {
            Fill(DocumentCategories().Where(c => c.CombinedName.UserEquals(category)).SelectMany(c => c.Properties.Select(p => p.CombinedName)), internalNames, displayNames);
            reachEnd = true;
        }
    }
}
