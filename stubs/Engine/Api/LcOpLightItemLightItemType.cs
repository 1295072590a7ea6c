// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightItemLightItemType, the kinds of light. The
// light view models name them eLIGHT_ITEM_*, the tabs view model LcOpLightItem*Item: the same four
// kinds, so each second name stands for the same value. No light is of kind 0 (the tabs view model
// reads 0 as "no light made yet").
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpLightItemLightItemType
    {
        eLIGHT_ITEM_POINT = 1,
        eLIGHT_ITEM_SPOT = 2,
        eLIGHT_ITEM_DISTANT = 3,
        eLIGHT_ITEM_WEB = 4,

        LcOpLightItemPointItem = eLIGHT_ITEM_POINT,
        LcOpLightItemSpotItem = eLIGHT_ITEM_SPOT,
        LcOpLightItemDistantItem = eLIGHT_ITEM_DISTANT,
        LcOpLightItemWebItem = eLIGHT_ITEM_WEB
    }
}
