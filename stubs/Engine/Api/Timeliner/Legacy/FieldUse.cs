// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.FieldUse, what a data source field is used for.
namespace Autodesk.Pelvotor.Internal.Timeliner
{
    public enum FieldUse
    {
        Default,
        Unassigned,
        InternalRefTask,
        TaskStartTime,
        TaskFinishTime,
        Start_Forecast,
        Finish_Forecast,
    }
}
