// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerContainer2, the second form of the TimeLiner container.
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerContainer2 : InwTimeLinerContainer
    {
    }
}
