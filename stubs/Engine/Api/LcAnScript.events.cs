// Engine stand-in: a script event's line in the events list (Autodesk.Pelvotor.Api.Interop.LcAnScript.GetLineItem,
// partial): its negation, brackets and operator, kept with the event by the scripter engine (ScripterSide),
// which LcAnScriptGUI.SetItemData writes; an event's or action's properties (LcAnEvent.GetOptions,
// LcAnAction.GetOptions), the option set the scripter engine keeps with it.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcAnEvent
    {
        public unsafe PelvoTor.clr.LcUOptionSet GetOptions() { return ScripterSide.OptionsOf(GetNativePtr()); }
    }

    public partial class LcAnAction
    {
        public unsafe PelvoTor.clr.LcUOptionSet GetOptions() { return ScripterSide.OptionsOf(GetNativePtr()); }
    }

    public partial class LcAnScript
    {
        public unsafe PelvoTor.clr.LcOpBoolLineItem GetLineItem(int index)
        {
            void* line = ScripterSide.LineOf(Module1.aem(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(), index));
            return line == null ? null : new PelvoTor.clr.LcOpBoolLineItem(new PelvoTor.clr.NWInit(line, PelvoTor.clr.NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
