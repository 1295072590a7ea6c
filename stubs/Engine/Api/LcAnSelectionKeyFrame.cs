// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcAnSelectionKeyFrame.GetOpacity(ref value), the
// opacity SetOpacity stored (false when the frame holds none or it was cleared).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnSelectionKeyFrame
    {
        public unsafe bool GetOpacity(ref double value)
        {
            object stored = EngineBag.Get<object>(GetNativePtr(), "opacity");
            if (stored == null)
                return false;
            value = (double)stored;
            return true;
        }
    }
}
