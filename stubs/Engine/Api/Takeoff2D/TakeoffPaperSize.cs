// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffPaperSize, the paper size of a 2D sheet.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffPaperSize
    {

    }
}
