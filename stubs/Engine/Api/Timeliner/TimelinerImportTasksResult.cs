// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerImportTasksResult, what a data source
// provider's import gives: the root task of the imported tree, whether it set the task types, and a
// warning to show.
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerImportTasksResult
    {
        public TimelinerTask RootTask { get; set; }

        public bool TaskTypeWasSet { get; set; }

        public string ImportWarning { get; set; }
    }
}
