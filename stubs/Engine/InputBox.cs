// Engine stand-in: the engine side of 029's Autodesk.Pelvotor.Roamer.Interop.InputBox: the GUI gives the
// engine the handler that shows its input box; the engine keeps it in a native root (029 Module1's
// input-box handler slot), from which it would call the handler back.
namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class InputBox
  {
    private static unsafe cv* s_handler_root;

    public static unsafe void Initialise(IInputBoxHandler handler)
    {
      if (s_handler_root == null)
        s_handler_root = Module1.AllocInputBoxHandler(NativeObjects.New<cv>());
      Module1.SetInputBoxHandler(s_handler_root, handler);
    }
  }
}
