// Engine stand-in: Autodesk.Pelvotor.Api.Interop.ClippingMode, how a file's near/far clipping planes are
// placed (file options, performance).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum ClippingMode
    {
        kLcClipAllPercentAuto,
        kLcClipAllPercentManual,
        kLcClipAllFixed,
    }
}
