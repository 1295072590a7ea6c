// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffSnapModelResult, the result of snapping the cursor onto the model's 2D geometry.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffSnapModelResult
    {

    }
}
