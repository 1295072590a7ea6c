// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.ViewSortHintAttribute: the key a region
// orders its views by.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint) { Hint = hint; }
        public string Hint { get; }
    }
}
