namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Where the navigation bar sits in the view (see LcRmAutoCAM.OnNavBarPosition).
    /// </summary>
    public enum LcRmAutoCAMNavBarPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
