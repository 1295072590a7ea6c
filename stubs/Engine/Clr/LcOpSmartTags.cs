// Engine stand-in: PelvoTor.clr.LcOpSmartTags, the kernel's list of properties shown in an item's
// quick-properties tooltip (no file holds it): the properties and whole categories callers add, until
// cleared.
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public static partial class LcOpSmartTags
    {
        private static readonly List<KeyValuePair<NamedConstant, NamedConstant>> s_tags =
            new List<KeyValuePair<NamedConstant, NamedConstant>>();
        private static readonly List<NamedConstant> s_categories = new List<NamedConstant>();

        public static void ClearSmartTags()
        {
            s_tags.Clear();
            s_categories.Clear();
        }

        public static void AddSmartTag(NamedConstant category, NamedConstant property)
        {
            s_tags.Add(new KeyValuePair<NamedConstant, NamedConstant>(category, property));
        }

        public static void AddSmartTagCategory(NamedConstant category)
        {
            s_categories.Add(category);
        }
    }
}
