// Engine stand-in: the clash report writer (Api.Interop LcClClashReport). The report's fields are a
// global list; WriteReport writes a test's results (all, or those the selector names) as text, one
// line per result with the enabled fields, tab-separated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcClClashReport
    {
        private static readonly List<LcClReportField> s_fields = new List<LcClReportField>
        {
            new LcClReportField("Name", true), new LcClReportField("Status", true),
            new LcClReportField("Distance", true), new LcClReportField("Assigned To", true),
        };

        public static int GetReportFieldCount() { return s_fields.Count; }

        public static LcClReportField GetReportField(int index)
        {
            return index >= 0 && index < s_fields.Count ? s_fields[index] : null;
        }

        public static void WriteReport(ClashTest test, string path, LcClashReportResultSelector selector)
        {
            var values = new Func<IClashResult, string>[] { r => r.DisplayName, r => r.Status.ToString(), r => r.Distance.ToString(System.Globalization.CultureInfo.InvariantCulture), r => r.AssignedTo?.DisplayName };
            using (var writer = new StreamWriter(path))
            {
                writer.WriteLine(test.DisplayName);
                writer.WriteLine(string.Join("\t", Enumerable.Range(0, s_fields.Count).Where(i => s_fields[i].Enabled).Select(i => { string n; s_fields[i].GetUserNameW(out n); return n; })));
                foreach (var result in Leaves(test))
                    if (selector == null || selector.Guids.Contains(result.Guid))
                        writer.WriteLine(string.Join("\t", Enumerable.Range(0, s_fields.Count).Where(i => s_fields[i].Enabled).Select(i => values[i](result))));
            }
        }

        private static IEnumerable<IClashResult> Leaves(GroupItem group)
        {
            foreach (var child in group.Children)
            {
                if (child is ClashResultGroup g)
                    foreach (var r in Leaves(g)) yield return r;
                else if (child is IClashResult r)
                    yield return r;
            }
        }
    }
}
