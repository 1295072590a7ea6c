// Engine stand-in: Autodesk.Pelvotor.Api.SheetType, the kind of a document's sheet: a 3D model sheet
// or a 2D sheet. The rendering plug-in names the 3D sheet StandardView, View and kSheetTypeRealistic
// in different files: one kind under three names. The main window's handlers name them again
// (eModel, eSheetType3D; Sheets, eSheetType2d) and test for an Animation sheet; the background dialog names the
// 3D sheet View3D.
namespace Autodesk.Pelvotor.Api
{
    public enum SheetType
    {
        StandardView = 1,
        Sheet2D = 2,
        Animation = 3,

        View = StandardView,
        kSheetTypeRealistic = StandardView,
        eModel = StandardView,
        View3D = StandardView,
        eSheetType3D = StandardView,
        Sheets = Sheet2D,
        eSheetType2d = Sheet2D,

        // The 3D model sheet under the names Roamer.UI (010) gives it.
        Is3D = StandardView,
        Model = StandardView,
        Model3D = StandardView,
        // The 2D sheet under the name the view commands give it.
        Drawing = Sheet2D,
        // The takeoff workbook's name for the 2D sheet it takes off on (013).
        Takeoff2D = Sheet2D,
        // The multi-sheet search's names (030).
        SheetType2D = Sheet2D,
        SheetType3D = StandardView,
        // The sheet browser's names (030).
        Type2D = Sheet2D,
        Type3D = StandardView,
        D2Ddwf = Sheet2D,
        // The takeoff's names (013).
        Model3d = StandardView,
        Sheet3d = StandardView,
        Drawing2d = Sheet2D
    }
}
