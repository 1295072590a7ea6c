// Host API stand-in: Autodesk.Pelvotor.Api.SheetType, the kind of the document's active sheet. The
// callers spell the members several ways; names for the same kind share a value.
namespace Autodesk.Pelvotor.Api
{
    public enum SheetType
    {
        /// <summary>A 3D model.</summary>
        Model,
        /// <summary>A 2D sheet (drawing).</summary>
        Drawing,
        /// <summary>An animation sheet.</summary>
        Animation,

        eModel = Model,
        eSheetType3D = Model,
        Sheets = Drawing,
        e2D = Drawing,
        eSheetType2d = Drawing,
    }
}
