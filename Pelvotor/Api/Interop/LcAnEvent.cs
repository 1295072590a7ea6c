namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcAnEvent
  {
    /// <summary>
    /// Wraps a native script Event (one of a script's), or gives null for a null pointer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcAnEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
        return null;
      var init = new NativeHandleInit(handleIn, ownership, parent);
      return (LcAnEvent)InternalFactory(ref init);
    }
  }
}
