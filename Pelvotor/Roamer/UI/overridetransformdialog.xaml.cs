/*
 * Dialog for overriding the transform of selected items. Its view model is created and set as
 * DataContext before the XAML loads, and OK applies the entered values through
 * OverrideTransformDialogVM.Apply.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;
using System.Windows;
using System.Windows.Controls;


namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for OverrideTransformDialog.xaml.
    /// </summary>
    public partial class OverrideTransformDialog : OKCancelDialog
    {
        public OverrideTransformDialog()
        {
            VM = new OverrideTransformDialogVM();
            DataContext = VM;
            
            InitializeComponent();
        }

        protected override void OnOK()
        {
            VM.Apply();
        }
        public OverrideTransformDialogVM VM { get; private set; }
    }
}
