// The lamp intensity dialog's view (LightLampIntensityDialog), missing from the files: its code-behind
// in plainest form (the dialog host gives it LightLampIntensityDialogVM as DataContext).
using System.Windows.Controls;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    public partial class LightLampIntensityDialog : UserControl
    {
        public LightLampIntensityDialog()
        {
            InitializeComponent();
        }
    }
}
