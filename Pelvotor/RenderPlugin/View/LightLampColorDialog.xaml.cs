// The lamp colour dialog's view (LightLampColorDialog), missing from the files: its code-behind in
// plainest form (the dialog host gives it LightLampColorDialogVM as DataContext).
using System.Windows.Controls;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    public partial class LightLampColorDialog : UserControl
    {
        public LightLampColorDialog()
        {
            InitializeComponent();
        }
    }
}
