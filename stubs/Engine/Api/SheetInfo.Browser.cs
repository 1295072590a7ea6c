// Host API stand-in: Autodesk.Pelvotor.Api.SheetInfo (partial), a sheet as the sheet browser (030) shows
// it: the model it holds, its thumbnail (none: the stand-in renders nothing) and whether it is converted
// for loading (as for searching: the current sheet, or one the document converted).
namespace Autodesk.Pelvotor.Api
{
    public partial class SheetInfo
    {
        internal Model Model { get; set; }

        /// <summary>The path of the sheet's thumbnail image; null when it has none.</summary>
        public string Thumbnail { get { return null; } }

        public bool CheckIsConvertedForLoad()
        {
            return CheckIsConvertedForSearch();
        }
    }
}
