// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcAnSavedAnimationsElement.Get(state), a document's
// (kernel's) saved animations element: one native block per kernel, holding the root folder of scenes.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcAnSavedAnimationsElement
  {
    private sealed unsafe class KernelAnimations
    {
      public global::LcAnSavedAnimationsElement* Element = NativeObjects.New<global::LcAnSavedAnimationsElement>();
    }

    public static unsafe LcAnSavedAnimationsElement Get(PelvoTor.clr.LcOpState state)
    {
      if (state == null)
        return null;
      var init = new NativeHandleInit((System.IntPtr)SideState<KernelAnimations>.Of(state.Handle.ToPointer()).Element, NativeHandleOwnership.NotOwned, null);
      return new LcAnSavedAnimationsElement(ref init);
    }
  }
}
