// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpRenderSettingRenderQuality, the renderer's
// quality presets. The ribbon handlers name them LcOpRenderSettingRenderQualityRough …Define, the
// settings view model Low … CustomSetting: the same seven presets, so each short name stands for
// the same value as its long one.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpRenderSettingRenderQuality
    {
        LcOpRenderSettingRenderQualityRough,
        LcOpRenderSettingRenderQualityMedium,
        LcOpRenderSettingRenderQualityHigh,
        LcOpRenderSettingRenderQualityCoffeebreak,
        LcOpRenderSettingRenderQualityLunch,
        LcOpRenderSettingRenderQualityOvernight,
        LcOpRenderSettingRenderQualityDefine,

        Low = LcOpRenderSettingRenderQualityRough,
        Medium = LcOpRenderSettingRenderQualityMedium,
        High = LcOpRenderSettingRenderQualityHigh,
        Coffee = LcOpRenderSettingRenderQualityCoffeebreak,
        Lunch = LcOpRenderSettingRenderQualityLunch,
        Overnight = LcOpRenderSettingRenderQualityOvernight,
        CustomSetting = LcOpRenderSettingRenderQualityDefine
    }
}
