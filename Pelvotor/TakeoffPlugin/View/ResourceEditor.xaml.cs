/*
 * Code-behind for the resource editor; it only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public partial class ResourceEditor : UserControl
    {
        public ResourceEditor()
        {
            this.InitializeComponent();
        }
    }
}
