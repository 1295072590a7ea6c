/*
 * Code-behind for the step editor; it only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public partial class StepEditor : UserControl
    {
        public StepEditor()
        {
            this.InitializeComponent();
        }
    }
}
