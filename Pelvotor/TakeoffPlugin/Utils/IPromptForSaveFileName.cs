/*
 * Contract for prompting for a file name to save under; the bool result reports success and the
 * name comes back through outFilename.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    #region Using Directives

    

    #endregion

    public interface IPromptForSaveFileName
    {
        bool PromptForFilename(
            string caption,
            string extension,
            string suggestedName,
            string filter,
            out string outFilename);
    }
}
