// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerContainer, the older TimeLiner's object handed to a
// data source plug-in (InitPlugin). Its later forms add members (InwTimeLinerContainer2, 3).
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerContainer
    {
    }
}
