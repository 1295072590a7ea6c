// Engine stand-in: Autodesk.Pelvotor.Api.Interop.BuiltinDragDrop, the engine's own drag-and-drop data (the
// current selection, saved items …): whether a drag carries it, and of which kind it is.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOmWin32DataObjectEnumBuiltIn
    {
        eOmWin32DataObjectNone = 0,
        eLC_OM_CURRENT_SELECTION,
        eOmWin32DataObjectHTML
    }

    public static class BuiltinDragDrop
    {
        public const string Format = "PelvotorBuiltinDragDrop";

        public static bool HasCorrectFormat(System.Windows.IDataObject data)
        {
            return data != null && data.GetDataPresent(Format);
        }

        public static LcOmWin32DataObjectEnumBuiltIn GetType(System.Windows.IDataObject data)
        {
            object kind = HasCorrectFormat(data) ? data.GetData(Format) : null;
            return kind is LcOmWin32DataObjectEnumBuiltIn ? (LcOmWin32DataObjectEnumBuiltIn)kind : LcOmWin32DataObjectEnumBuiltIn.eOmWin32DataObjectNone;
        }
    }
}
