// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkPropertyMapManager, the property categories and property
// names the document's model items carry (internal and display names), offered by the takeoff map rules. The
// stand-in gives every name at once, so the list always reaches its end.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkPropertyMapManager
    {
        private static IEnumerable<PropertyCategory> DocumentCategories()
        {
            Document document = Application.MainDocument;
            if (document == null)
                return Enumerable.Empty<PropertyCategory>();
            return document.Models.RootItemDescendantsAndSelf.SelectMany(item => item.PropertyCategories);
        }

        public void GetPropertyCategoryList(LcUConstWCharPtrVector internalNames, LcUConstWCharPtrVector displayNames, ref bool reachEnd, bool addMoreItems)
        {
            var seen = new HashSet<string>();
            foreach (PropertyCategory category in DocumentCategories())
            {
                if (seen.Add(category.Name))
                {
                    internalNames.PushBack(category.Name);
                    displayNames.PushBack(category.DisplayName);
                }
            }
            reachEnd = true;
        }

        /// <summary>The internal name of the first category with that display name (checkIndex: how many the caller holds).</summary>
        public string GetCategoryInternalName(string displayName, int checkIndex)
        {
            PropertyCategory category = DocumentCategories().FirstOrDefault(c => c.DisplayName == displayName);
            return category == null ? string.Empty : category.Name;
        }

        public void GetPropertyNameList(NamedConstant category, LcUConstWCharPtrVector internalNames, LcUConstWCharPtrVector displayNames, ref bool reachEnd, bool addMoreItems)
        {
            var seen = new HashSet<string>();
            foreach (PropertyCategory found in DocumentCategories())
            {
                if (found.Name != category.Name && (!string.IsNullOrEmpty(category.Name) || found.DisplayName != category.DisplayName))
                    continue;
                foreach (DataProperty property in found.Properties)
                {
                    if (seen.Add(property.Name))
                    {
                        internalNames.PushBack(property.Name);
                        displayNames.PushBack(property.DisplayName);
                    }
                }
            }
            reachEnd = true;
        }
    }
}
