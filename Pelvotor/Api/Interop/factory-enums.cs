namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The ground command in progress (native LcFcGroundCommandManager::GroundCommandType), passed
    /// through GetGroundCommandType and SetGroundCommandType.
    /// </summary>
    public enum LcFcGroundCommandManagerGroundCommandType : int
    {
    }

    /// <summary>
    /// The kind of grip snap in progress (native LcFcGripSnapManager::GripSnapType), passed
    /// through GetGripSnapType and SetGripSnapType.
    /// </summary>
    public enum LcFcGripSnapManagerGripSnapType : int
    {
    }
}
