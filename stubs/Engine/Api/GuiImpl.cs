// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Roamer.GuiImpl, the engine's calls into the GUI (print,
// benchmark, automation, publish information, password, interactive reference resolution); the GUI
// derives from it (021 RoamerGuiImpl). The base answers with the empty value.
using System.Security;

namespace Autodesk.Pelvotor.Api.Interop.Roamer
{
    public class GuiImpl
    {
        public GuiImpl()
        {
        }

        public virtual void Print(string printer, string driver, string port)
        {
        }

        public virtual void Benchmark(string output)
        {
        }

        public virtual bool IsAutomated()
        {
            return false;
        }

        public virtual void DisableProgressWhenAutomated()
        {
        }

        public virtual void EnableProgressWhenAutomated()
        {
        }

        public virtual LcOpProgressUserDialogResponse ShowPublishInformation(PublishProperties attrib, string filename)
        {
            return LcOpProgressUserDialogResponse.eProgressCancel;
        }

        public virtual LcOpProgressUserDialogResponse PromptUserForPassword(out SecureString password, PublishProperties attrib, string filename)
        {
            password = null;
            return LcOpProgressUserDialogResponse.eProgressCancel;
        }

        public virtual FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, string file, out string resolved_to_open)
        {
            resolved_to_open = null;
            return FileResolutionResponse.Cancel;
        }
    }
}
