namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The tool groups of the navigation bar (see LcRmAutoCAM).
    /// </summary>
    public enum LcRmAutoCAMNavBarToolGroup
    {
        Wheel,
        Wheel2D,
        Pan,
        Pan2D,
        Zoom,
        Zoom2D,
        Orbit,
        LookAt,
        WalkFly,
        Select,
        Cube
    }
}
