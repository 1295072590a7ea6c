namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The 3D controller (SpaceMouse) modes (see LcRmAutoCAM.OnSpaceMouseMode); no caller names a
    /// mode, they are passed through by number.
    /// </summary>
    public enum LcRmAutoCAMCam3DControllerMode
    {
    }
}
