// Written from its callers (TakeoffWorkbookWindowVM and the details pane view): the workbook's details pane, the
// grid of the entity selected in the navigator (the item, step or step resource row with its quantities).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class WorkbookDetailsPaneVM : WorkbookGridPaneBaseVM
    {
        public WorkbookDetailsPaneVM()
            : base(new WorkbookDetailsTableBuilder())
        {
        }

        public override LcTkUtilityViewPanel ViewPanel
        {
            get { return LcTkUtilityViewPanel.LcTk_View_Quantify; }
        }
    }
}
