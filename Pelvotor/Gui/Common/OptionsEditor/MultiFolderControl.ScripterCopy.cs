/*
 * Replaces the single folder picker with a dialog that edits several paths at once, seeded with
 * the current value and returning the edited paths on OK or null otherwise.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using System.Windows.Forms;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class MultiFolderControl : FolderControl
    {
        public MultiFolderControl(Option opt, CreateSettings settings) : base(opt, settings)
        { }
        protected override string GetNewPath()
        {
            string curr_path = this.GetDefaultPath();
            EditPathsDlg dlg = new EditPathsDlg();
            dlg.Paths = curr_path;
            if (dlg.ShowDialog() == DialogResult.OK)
                return dlg.Paths;
            return null;
        }
    }

}
