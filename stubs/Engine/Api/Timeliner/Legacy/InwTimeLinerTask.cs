// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerTask, a task of an older data source plug-in's
// project: its name, ids, dates (a DateTime or null), outline level, comments and field values by field id.
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerTask
    {
        string FieldValue(string fieldid);
        string get_Comment(int ndx);
        int CommentCount { get; }
        int Parent { get; }
        object End { get; }
        object Start { get; }
        string TaskDisplayID { get; }
        string TaskGUID { get; }
        string TaskName { get; }
        int OutlineLevel { get; }
    }
}
