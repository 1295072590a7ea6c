// Engine stand-in: a new, empty script (Autodesk.Pelvotor.Api.Interop.LcAnScript, partial) over a
// native saved item of its own, not yet in any folder; its events and actions are the scripter
// engine's (ScripterSide.cs).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnScript
    {
        public LcAnScript()
            : this(ref NewScriptBlock())
        {
        }

        [System.ThreadStatic]
        private static Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit s_block;

        private static ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit NewScriptBlock()
        {
            s_block = NewBlock(typeof(LcAnScript));
            return ref s_block;
        }
    }
}
