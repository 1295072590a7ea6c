// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlCsvExportSWIG, the engine's TimeLiner CSV writer.
// Writes the tasks of the document over the state (a header row, then one row per task, parents before
// their children) with the fields a CSV import maps: id, name, synchronization id, task type, the
// planned and actual dates (yyyy-MM-dd HH:mm:ss) and the costs, through the engine's CSV writer (LcUCsvWriter).
using System;
using System.Collections.Generic;
using System.Globalization;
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
            using (var writer = new LcUCsvWriter())
            {
                if (!writer.OpenFile(fileName, LcUCsvWriterEEncoding.LcuCsvEncodingUTF8))
                    return LcOpPluginExportStatus.eExportFailed;
                Row(writer, s_header);
                Write(writer, document.GetTimeliner().Tasks);
            }
            return LcOpPluginExportStatus.eExportSucceeded;
        }

        private static void Write(LcUCsvWriter writer, IEnumerable<TimelinerTask> tasks)
        {
            foreach (TimelinerTask task in tasks)
            {
                Row(writer, new[]
                {
                    task.DisplayId, task.DisplayName, task.SynchronizationId, task.SimulationTaskTypeName,
                    Date(task.PlannedStartDate), Date(task.PlannedEndDate), Date(task.ActualStartDate), Date(task.ActualEndDate),
                    Cost(task.MaterialCost), Cost(task.LaborCost), Cost(task.EquipmentCost), Cost(task.SubcontractorCost),
                });
                Write(writer, task.Children);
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

        private static void Row(LcUCsvWriter writer, IEnumerable<string> fields)
        {
            foreach (string field in fields)
                writer.WriteField(field);
            writer.ForceNewLine();
        }
    }
}
