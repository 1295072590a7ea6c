// Engine stand-in: NativeHandle.ReferenceEquals (Autodesk.Pelvotor.Api.NativeHandle, partial): two wrappers
// are the same object when they wrap the same native object (each getter call gives a fresh wrapper);
// anything else compares as object references.
namespace Autodesk.Pelvotor.Api
{
    public abstract partial class NativeHandle
    {
        public static new bool ReferenceEquals(object a, object b)
        {
            var x = a as NativeHandle;
            var y = b as NativeHandle;
            if (x != null && y != null)
                return x.m_handle == y.m_handle;
            return object.ReferenceEquals(a, b);
        }
    }
}
