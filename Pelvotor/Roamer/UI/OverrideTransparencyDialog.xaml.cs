/*
 * Shows an OK/Cancel dialog over its own new OverrideTransparencyDialogVM and applies that view
 * model when OK is chosen.
 */
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.View;

#nullable enable

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for OverrideTransparencyDialog.xaml
    /// </summary>
    public partial class OverrideTransparencyDialog : OKCancelDialog
    {
        public OverrideTransparencyDialog()
        {
            VM = new OverrideTransparencyDialogVM();
            DataContext = VM;
            InitializeComponent();
        }

        public OverrideTransparencyDialogVM VM { get; private set; }

        protected override void OnOK()
        {
            // Only VM.Apply runs here; base.OnOK is not called from this override.
            VM.Apply();
        }
    }
}
