// The render browser pane's view (TabsWindow), missing from the files: its code-behind in plainest
// form (the tabs bind to the pane's TabsWindowVM, which the dock pane gives as DataContext).
using System.Windows.Controls;

namespace Autodesk.Pelvotor.RenderPlugin.View
{
    public partial class TabsWindow : UserControl
    {
        public TabsWindow()
        {
            InitializeComponent();
        }
    }
}
