// Host API stand-in: Autodesk.Pelvotor.Api.GridsRenderMode, which levels of the active grid system are
// drawn, relative to the locked level.
namespace Autodesk.Pelvotor.Api
{
    public enum GridsRenderMode
    {
        eAllLevels,
        eLevelAbove,
        eLevelBelow,
        eLevelAboveAndBelow,
        eLevelIsolated,
    }
}
