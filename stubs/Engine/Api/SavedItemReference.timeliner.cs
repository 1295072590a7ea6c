// Engine stand-in: Autodesk.Pelvotor.Api.SavedItemReference.DisplayString, the text a reference is shown
// with (the id of the saved item it points to; empty for an empty reference).
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemReference
    {
        public string DisplayString
        {
            get { return SavedItemId ?? string.Empty; }
        }
    }
}
