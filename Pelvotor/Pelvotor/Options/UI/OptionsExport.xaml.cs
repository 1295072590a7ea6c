/*
 * Dialog code-behind that, on OK, turns the selection in its OptionsExportRootVM data context into
 * an option set and saves it as XML to a file the user picks. A data context of another type, a
 * null set or a cancelled save prompt writes nothing.
 */
using System.Windows.Controls;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.View;
using Microsoft.Win32;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    public partial class OptionsExport : OKCancelDialog
    {
        public OptionsExport()
            : base()
        {
            InitializeComponent();
        }

        protected override void OnOK()
        {
            if (this.DataContext is OptionsExportRootVM vm)
            {
                var set = vm.SelectionToSet();
                if (set != null)
                {
                    var save_dlg = new SaveFileDialog
                    {
                        Filter = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGui_OptionsXMLFilter")
                    };

                    // ShowDialog returns a nullable bool, so only an explicit true saves.
                    if (save_dlg.ShowDialog(this) == true)
                    {
                        LcOpRegistry.SaveXMLOptions(set, save_dlg.FileName);
                    }
                }
            }
        }
    }
}
