// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpRenderSettingRenderCondition, a setting of the renderer
// that the render settings view model reads and writes whole; no caller names a value of it.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpRenderSettingRenderCondition
    {
    }
}
