// Engine stand-in: Autodesk.Pelvotor.Api.Interop.TakeoffPaperSize, the paper size of a 2D sheet (in sheet units).
namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffPaperSize
    {
        public TakeoffPaperSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; private set; }

        public double Height { get; private set; }
    }
}
