// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerTask2, the second form of a task: its baseline dates.
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerTask2
    {
        object BaseEnd { get; }
        object BaseStart { get; }
    }
}
