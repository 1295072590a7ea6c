/*
 * Read-only contract for one row of the properties panel: its category and that category's names,
 * its own three names, its value in three forms, the data property behind it, four flags relating
 * it to other values, and whether it may be edited.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    using Autodesk.Pelvotor.Gui.Roamer.PropsPanel;

    public interface IPropertyVM
    {
        CategoryVM Category { get; }

        string CategoryName { get; }
        string CategoryDisplayName { get; }
        NamedConstant CategoryCombinedName { get; }

        string Name { get; }
        string DisplayName { get; }
        NamedConstant CombinedName { get; }

        string ValueStr { get; }

        StringProperty Value { get; }

        VariantData Data { get; }

        DataProperty Property { get; }

        bool ChangedFromFirst { get; }
        bool ChangedFromPrevious { get; }
        bool SameAsPrevious { get; }
        bool IsCurrent { get; }

        bool IsEditable { get; }
    }
}
