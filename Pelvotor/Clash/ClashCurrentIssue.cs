// The program's own ClashCurrentIssue (no file held it), written from its callers: the clash test
// and result that are current for the document's clash tools. Setting the test raises
// CurrentTestChanged unless changes are disabled (PushDisable/PopDisable nest).
using System;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Clash
{
    public static class ClashCurrentIssue
    {
        private static ClashTest s_test;
        private static int s_disabled;

        public static event EventHandler CurrentTestChanged;

        public static ClashTest CurrentTest
        {
            get { return s_test; }
            set
            {
                if (ReferenceEquals(s_test, value))
                    return;
                s_test = value;
                if (s_disabled == 0)
                    CurrentTestChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static IClashResult CurrentIssue { get; set; }

        public static void ClearCurrentIssue()
        {
            CurrentIssue = null;
        }

        public static void PushDisable() { ++s_disabled; }

        public static void PopDisable() { if (s_disabled > 0) --s_disabled; }

        // The comments pane shows the current issue's comments; it reads them when shown.
        public static void RefreshComment() { }

        public static void OnGotFocus() { }
    }
}
