// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpBackgroundBackgroundStyle, the style of a document's
// background: one colour, a gradient of two, or a horizon of four; under both names the callers use.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpBackgroundBackgroundStyle
    {
        lcOpBackground_PlainBackgroundStyle = 0,
        lcOpBackground_GraduatedBackgroundStyle = 1,
        lcOpBackground_CylindricalHorizonStyle = 2,
        eLcOP_BACKGROUND_BG_SINGLE = lcOpBackground_PlainBackgroundStyle,
        eLcOP_BACKGROUND_BG_GRADIENT = lcOpBackground_GraduatedBackgroundStyle,
        eLcOP_BACKGROUND_BG_QUAD_GRADIENT = lcOpBackground_CylindricalHorizonStyle,
        eLcOpBackgroundBackgroundStylePlain = lcOpBackground_PlainBackgroundStyle,
        eLcOpBackgroundBackgroundStyleGraduated = lcOpBackground_GraduatedBackgroundStyle,
        eLcOpBackgroundBackgroundStyleHorizon = lcOpBackground_CylindricalHorizonStyle,
    }
}
