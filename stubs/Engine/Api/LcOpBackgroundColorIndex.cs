// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpBackgroundColorIndex, the colour slots of a background.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpBackgroundColorIndex
    {
        lcOpBackground_PlainColor,
        lcOpBackground_GradTopColor,
        lcOpBackground_GradBottomColor,
        lcOpBackground_CylHorizonTopColor,
        lcOpBackground_CylHorizonTopHorizonColor,
        lcOpBackground_CylHorizonBottomHorizonColor,
        lcOpBackground_CylHorizonBottomColor,
    }
}
