/*
 * Column positions for a mapping table; ID is 0 and later members count up implicitly, so
 * PropertyDisplayName is 4.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    #region Using Directives

    

    #endregion

    public enum MapRuleTableColumns
    {
        ID = 0,
        TakeoffProperty,
        TakeoffPropertyDisplayName,
        CategoryDisplayName,
        PropertyDisplayName,
    }
}
