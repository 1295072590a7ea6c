using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class LcRmSelectionSetsCommentsSet
  {
    /// <summary>
    /// The comment owner stored with the saved item comments.
    /// </summary>
    unsafe private void GetCommentOwnerName(out string val)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      val = LcRmSelectionSetsCommentsSet_GetCommentOwnerName(GetNativePtr());
      GC.KeepAlive(this);
    }
  }
}
