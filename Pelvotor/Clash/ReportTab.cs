// The program's own Report tab (no file held it; ClashDockPane registers it with the tab region),
// written in its plainest working form: a view whose data context is the ReportTabVM.
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace Autodesk.Pelvotor.Clash
{
    [ViewSortHint("3")]
    public class ReportTab : System.Windows.Controls.UserControl
    {
        public ReportTab(IUnityContainer container)
        {
            DataContext = container.Resolve<ReportTabVM>();
        }
    }
}
