// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerContainer3, the third form of the TimeLiner container:
// the handle of the host's main window (the parent of a plug-in's dialogs).
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerContainer3 : InwTimeLinerContainer2
    {
        void GetMainWindow(out int handle);
    }
}
