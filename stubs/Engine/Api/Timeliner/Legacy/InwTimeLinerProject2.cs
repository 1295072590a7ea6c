// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerProject2, the second form of a project: the fields
// that give a task's baseline start and end.
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerProject2
    {
        string BaseEndFieldID { get; set; }
        string BaseStartFieldID { get; set; }
    }
}
