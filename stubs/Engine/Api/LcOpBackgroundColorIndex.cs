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
        eLcOpBackgroundColorIndexPlain = lcOpBackground_PlainColor,
        eLcOpBackgroundColorIndexGraduatedTop = lcOpBackground_GradTopColor,
        eLcOpBackgroundColorIndexGraduatedBottom = lcOpBackground_GradBottomColor,
        eLcOpBackgroundColorIndexHorizonSky = lcOpBackground_CylHorizonTopColor,
        eLcOpBackgroundColorIndexHorizonHorizonSky = lcOpBackground_CylHorizonTopHorizonColor,
        eLcOpBackgroundColorIndexHorizonHorizonGround = lcOpBackground_CylHorizonBottomHorizonColor,
        eLcOpBackgroundColorIndexHorizonGround = lcOpBackground_CylHorizonBottomColor,
    }
}
