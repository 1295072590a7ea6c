/*
 * Shows a save-file dialog for IPromptForSaveFileName, seeded from a full suggested path. It
 * returns whether the user confirmed and passes the chosen path out through outFilename.
 */
using Microsoft.Win32;
using System.IO;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    public class PromptWindowForSaveFileName : IPromptForSaveFileName {

        public static readonly PromptWindowForSaveFileName Default = new PromptWindowForSaveFileName();

        public bool PromptForFilename(string caption, string extension, string suggestedName, string filter, out string outFilename) {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // With a null caption, the dialog keeps its own default title.
            if (caption != null)
            {
                saveFileDialog.Title = caption;
            }
            saveFileDialog.Filter = filter;
            // suggestedName is a full path. It is split into the starting folder and the file name
            // shown.
            saveFileDialog.InitialDirectory = Path.GetDirectoryName(suggestedName);
            saveFileDialog.FileName = Path.GetFileName(suggestedName);
            var result = saveFileDialog.ShowDialog();
            if (result == true)
            {
                outFilename = saveFileDialog.FileName;
                return true;
            }
            // A cancelled or closed dialog yields an empty path and false.
            outFilename = string.Empty;
            return false;
        }
    }
}
