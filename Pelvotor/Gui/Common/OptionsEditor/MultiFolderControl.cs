/*
 * Lets a folder option hold several paths by opening a paths editor seeded with the default path.
 * The edited paths are returned on OK, and null on any other result.
 */
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class MultiFolderControl : FolderControl
    {
        public MultiFolderControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
        }

        protected override string GetNewPath()
        {
            string path = GetDefaultPath();

            EditPathsDlg dlg = new EditPathsDlg();
            dlg.Paths = path;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.Paths;
            }

            return null;
        }
    }
}
