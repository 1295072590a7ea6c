/*
 * Lets the user pick an options XML file and loads it as an option set. Cancelling returns null
 * with no message. A failed load also returns null, but first shows an error message naming the
 * file.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class ImportDialog
    {
        public static LcUOptionSet Load()
        {
            LcUOptionSet import = null;
            OpenFileDialog opt_dlg = new OpenFileDialog();
            opt_dlg.Filter = Api.Application.Resources.GetStringSafe("RoamerGui_OptionsXMLFilter");
            // The dialog is shown through AbortOnException.CallFunc rather than called directly.
            if (AbortOnException.CallFunc(opt_dlg.ShowDialog) == DialogResult.OK)
            {
                string filename = opt_dlg.FileName;
                import = LcOpRegistry.LoadXMLOptions(filename);
                // A null result from the loader is the failure signal here; the caller gets the
                // same null.
                if (import == null)
                {
                    NWMessageBox.Show(String.Format(
                        Api.Application.Resources.GetStringSafe("RoamerGui_OptionsFailLoadConfig{0}"),
                        filename));
                }
            }
            return import;
        }
    }
}
