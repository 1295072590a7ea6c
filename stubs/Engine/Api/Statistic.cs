// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Statistic, the engine's performance statistics the status
// bar shows.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum Statistic
    {
        RenderPerformance,
        DiskPerformance,
        WorkerPerformance,
        FPS,
        FrameTime,
        TriangleRate,
        AllocatedMemoryDispItem,
        GraphicsMemoryUsage,
    }
}
