// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightItemLightTempPresets, a lamp's colour: one of
// the standard lamps, in the order the lamp colour dialog lists them (it maps list positions to these
// values), or an explicit Kelvin temperature (KelvinColors; the light view model names it
// eLIGHT_ITEM_PRESET_TOT, the same value).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpLightItemLightTempPresets
    {
        Incandescent,
        Halogen,
        Xenon,
        QuartzTungsten,
        QuartzTungstenHalogen,
        TungstenHalide3100,
        TungstenHalide3200,
        TungstenHalide3400,
        Sodium,
        Mercury,
        FluorescentWW,
        FluorescentNW,
        FluorescentCool,
        DaylightFluorescentD50,
        DaylightFluorescentD65,
        HighPressureMercury,
        HighPressureSodium,
        MetalHalide,
        D5000Horizon,
        D5500Sunny,
        KelvinColors,

        eLIGHT_ITEM_PRESET_TOT = KelvinColors
    }
}
