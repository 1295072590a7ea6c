// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpTextureSpaceUVDirectionEachFace, the UV direction
// of a texture space's faces; the render plug-in keeps one with its label, and no caller names a value.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpTextureSpaceUVDirectionEachFace
    {
    }
}
