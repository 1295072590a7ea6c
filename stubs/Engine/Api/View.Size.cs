// Host API stand-in: the size in pixels of a view (what the 2D takeoff tools scale by); the stand-in's views
// have no window, so a fixed size unless set.
namespace Autodesk.Pelvotor.Api
{
    public partial class View
    {
        public int Width { get; set; } = 800;

        public int Height { get; set; } = 600;
    }
}
