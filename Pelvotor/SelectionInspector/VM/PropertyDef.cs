/*
 * Holds the category and property names of one inspector column, read-only after construction, so
 * that column's value can be looked up on each item.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.SelectionInspector.VM
{
    class PropertyDef
    {
        public PropertyDef(NamedConstant categoryCombinedName, NamedConstant propertyCombinedName)
        {
            CategoryCombinedName = categoryCombinedName;
            PropertyCombinedName = propertyCombinedName;
        }

        public NamedConstant CategoryCombinedName { get; private set;  }
        public NamedConstant PropertyCombinedName { get; private set; }
    }
}
