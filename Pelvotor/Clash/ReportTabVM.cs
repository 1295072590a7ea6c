// The program's own ReportTabVM (no file held it; ClashDockPane registers it and the Report tab
// shows it), written from its callers and the report classes: the report's fields, and writing the
// current test's report (the results the results grid shows when it filters, else all) to a file
// the user picks.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api.Interop;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Clash
{
    public class ReportTabVM : ClashBaseVM
    {
        public ReportTabVM(IClashService service, IUIService uiService)
            : base(service, uiService, "ReportTab_Header", "Clash_Report_tab", "ReportTabVM")
        {
            Fields = Enumerable.Range(0, LcClClashReport.GetReportFieldCount()).Select(i => new ReportFieldVM(LcClClashReport.GetReportField(i), i)).ToList();
            WriteReportCommand = new DelegateCommand(PromptAndWriteReport, () => UIService.CurrentTest != null);
        }

        public IList<ReportFieldVM> Fields { get; }

        public DelegateCommand WriteReportCommand { get; }

        private void PromptAndWriteReport()
        {
            string path;
            if (new ClashGUIProxy().PromptForFilename(".txt", UIService.CurrentTest.TestName + ".txt", "Text (*.txt)|*.txt", out path))
                WriteReport(path);
        }

        public void WriteReport(string path)
        {
            var selector = new LcClashReportResultSelector();
            LcClClashReport.WriteReport(UIService.CurrentTest.ApiTest, path, UIService.GetResults(selector) ? selector : null);
        }
    }
}
