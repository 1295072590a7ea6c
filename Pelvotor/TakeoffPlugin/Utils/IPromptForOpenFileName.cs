/*
 * Prompts for a file to open, given caption, filter and starting folder; the name comes back
 * through out.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    public interface IPromptForOpenFileName
    {
        bool PromptForFilename(string caption, string filter, string suggestedInitialDir, out string outFilename);
    }
}
