// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpTextureSpaceTextureSpaceMapping, how a texture is
// mapped onto an item.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpTextureSpaceTextureSpaceMapping
    {
        LcOpTextureSpaceTextureSpaceMapping_Unknown,
        LcOpTextureSpaceTextureSpaceMapping_Box,
        LcOpTextureSpaceTextureSpaceMapping_Planar,
        LcOpTextureSpaceTextureSpaceMapping_Cylindrical,
        LcOpTextureSpaceTextureSpaceMapping_Spherical,
        LcOpTextureSpaceTextureSpaceMapping_Explicit
    }
}
