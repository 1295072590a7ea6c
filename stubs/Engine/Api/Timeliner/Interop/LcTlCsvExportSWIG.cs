// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlCsvExportSWIG, the engine's TimeLiner CSV writer.
// Writes the tasks of the document over the state (a header row, then one row per task, parents before
// their children) with the fields a CSV import maps: id, name, synchronization id, task type, the
// planned and actual dates (yyyy-MM-dd HH:mm:ss) and the costs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcTlCsvExportSWIG
    {
        private static readonly string[] s_header =
        {
            "Id", "Name", "Synchronization Id", "Task Type", "Planned Start", "Planned End", "Actual Start", "Actual End",
            "Material Cost", "Labor Cost", "Equipment Cost", "Subcontractor Cost",
        };

        public static bool IsExportAvailable()
        {
            return true;
        }

        public static LcOpPluginExportStatus Export(PelvoTor.clr.LcOpState state, string fileName)
        {
            Document document = Application.MainDocument;
            if (state == null || document.State.Handle != state.Handle)
                return LcOpPluginExportStatus.eExportInputFailure;
            var text = new StringBuilder();
            Row(text, s_header);
            Write(text, document.GetTimeliner().Tasks);
            try
            {
                File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return LcOpPluginExportStatus.eExportFailed;
            }
            return LcOpPluginExportStatus.eExportSucceeded;
        }

        private static void Write(StringBuilder text, IEnumerable<TimelinerTask> tasks)
        {
            foreach (TimelinerTask task in tasks)
            {
                Row(text, new[]
                {
                    task.DisplayId, task.DisplayName, task.SynchronizationId, task.SimulationTaskTypeName,
                    Date(task.PlannedStartDate), Date(task.PlannedEndDate), Date(task.ActualStartDate), Date(task.ActualEndDate),
                    Cost(task.MaterialCost), Cost(task.LaborCost), Cost(task.EquipmentCost), Cost(task.SubcontractorCost),
                });
                Write(text, task.Children);
            }
        }

        private static string Date(DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "";
        }

        private static string Cost(double? cost)
        {
            return cost.HasValue ? cost.Value.ToString(CultureInfo.CurrentCulture) : "";
        }

        private static void Row(StringBuilder text, IEnumerable<string> fields)
        {
            text.Append(string.Join(",", fields.Select(Quote))).Append("\r\n");
        }

        private static string Quote(string field)
        {
            if (field == null)
                return "";
            return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
