// Engine stand-in: Autodesk.Pelvotor.Api.Cursor, the cursor a tool plug-in asks the view for.
namespace Autodesk.Pelvotor.Api
{
    public enum Cursor
    {
        Default,
        Arrow,
        LeftArrow,
        Cross,
        Bucket,
        Count,
        LineVertical,
        Area
    }
}
