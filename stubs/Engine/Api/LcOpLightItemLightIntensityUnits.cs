// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightItemLightIntensityUnits, the units of a
// light's intensity.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpLightItemLightIntensityUnits
    {
        eLIGHT_ITEM_DEFAULT_UNITS,
        eLIGHT_ITEM_CANDELA_UNITS,
        eLIGHT_ITEM_LUMEN_UNITS,
        eLIGHT_ITEM_LUX_UNITS,
        eLIGHT_ITEM_WATTS_UNITS
    }
}
