// Engine stand-in: Autodesk.Pelvotor.Api.SheetType, the kind of a document's sheet: a 3D model sheet
// or a 2D sheet. The rendering plug-in names the 3D sheet StandardView, View and kSheetTypeRealistic
// in different files: one kind under three names.
namespace Autodesk.Pelvotor.Api
{
    public enum SheetType
    {
        StandardView = 1,
        Sheet2D = 2,

        View = StandardView,
        kSheetTypeRealistic = StandardView,

        // The 3D model sheet under the names Roamer.UI (010) gives it.
        Is3D = StandardView,
        Model = StandardView,
        Model3D = StandardView
    }
}
