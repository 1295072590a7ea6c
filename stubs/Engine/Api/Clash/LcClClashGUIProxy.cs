// Engine stand-in: the clash engine's GUI proxy (Api.Interop LcClClashGUIProxy): the file and folder
// prompts and error reports the engine asks the program for; the program derives its own.
namespace Autodesk.Pelvotor.Api.Interop
{
    public abstract class LcClClashGUIProxy
    {
        public abstract bool PromptForFilename(string extension, string suggestedName, string filter, out string outFilename);
        public abstract bool PromptForFolder(string title, string startFolder, out string outFolder);
        public abstract void ReportError(string errorMsg);
    }
}
