/*
 * Connects the clash engine's interop proxy to Windows Forms dialogs. Its overrides ask the user
 * for a save path or a folder, and they show error text in a warning message box.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Clash
{
    public class ClashGUIProxy : LcClClashGUIProxy
    {
        public override bool PromptForFilename(string extension, string suggestedName, string filter, out string outFilename)
        {
            // The suggested name is split so the dialog opens in that name's folder with its file
            // name already filled in.
            var dialog = new SaveFileDialog { Filter = filter, InitialDirectory = Path.GetDirectoryName(suggestedName), FileName = Path.GetFileName(suggestedName) };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                outFilename = dialog.FileName;
                return true;
            }

            // If the user cancels or closes the dialog, the method returns false and an empty
            // path, so callers should check the return value first.
            outFilename = string.Empty;
            return false;
        }

        public override bool PromptForFolder(string title, string startFolder, out string outFolder)
        {
            var dialog = new FolderBrowserDialog { SelectedPath = startFolder };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                outFolder = dialog.SelectedPath;
                return true;
            }

            // As with the file prompt, cancelling gives false and an empty folder.
            outFolder = string.Empty;
            return false;
        }

        public override void ReportError(string errorMsg)
        {
            NWMessageBox.Show(errorMsg, NWMessageBox.Icon.Warning);
        }
    }
}
