/*
 * Code-behind for the column chooser dialog view; its constructor only loads the markup through
 * InitializeComponent.
 */
namespace Autodesk.Pelvotor.Gui.Common.ColumnChooser
{
    using System.Windows;
    using System.Windows.Controls;
    using Autodesk.Pelvotor.Gui.Common.View;
    using Autodesk.Pelvotor.Gui.Common.VM;

    /// <summary>
    /// Interaction logic for ColumnChooserDialog.xaml
    /// </summary>
    public partial class ColumnChooserDialog : UserControl
    {
        public ColumnChooserDialog()
        {
            InitializeComponent();
        }
    }
}
