/*
 * Column positions for a tree table, numbered implicitly from ID = 0 through CatalogId = 16;
 * inserting or reordering members shifts every later value.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    #region Using Directives

    

    #endregion

    public enum TreeTableEnum
    {
        ID = 0,

        Type,

        LogicParent,

        LogicParentType,

        UIParent,

        UIParentType,

        Name,

        DisplayName,

        BreakdownString,

        FullBreakdownString,

        Marked,

        Visible,

        Status,

        StepId,

        ResourceId,

        MarkupVisibilityLocked,

        CatalogId,
    };
}
