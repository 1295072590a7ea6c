// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TaskStatus, how a task's actual dates compare with
// its planned ones (start, then finish: early, on time or late).
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public enum TaskStatus
    {
        NoComparison,
        EarlyStartEarlyFinish,
        EarlyStartOnTimeFinish,
        EarlyStartLateFinish,
        OnTimeStartEarlyFinish,
        OnTimeStartOnTimeFinish,
        OnTimeStartLateFinish,
        LateStartEarlyFinish,
        LateStartOnTimeFinish,
        LateStartLateFinish,
    }
}
