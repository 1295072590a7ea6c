using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

    /// <summary>
    /// Compares names with UserEquals and gives every name the same hash, so names equal by
    /// UserEquals always hash alike.
    /// </summary>
    class NamedConstantComparer : IEqualityComparer<NamedConstant>
    {
        public bool Equals(NamedConstant x, NamedConstant y)
        {
            return x.UserEquals(y);
        }

        /// <summary>
        /// Overloads outside the interface, letting names be compared with category and property
        /// view models directly.
        /// </summary>
        public bool Equals(NamedConstant x, CategoryVM y)
        {
            return x.UserEquals(y.CombinedName);
        }

        public bool Equals(NamedConstant x, IPropertyVM y)
        {
            return x.UserEquals(y.CombinedName);
        }

        public int GetHashCode(NamedConstant name)
        {
            return 0;
        }
    }
}
