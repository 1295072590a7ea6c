// Host API stand-in: Autodesk.Pelvotor.Api.Selection (partial), as the document's current selection: whether
// it is empty, and its value (the selection itself).
namespace Autodesk.Pelvotor.Api
{
    public partial class Selection
    {
        public bool IsEmpty { get { return IsClear; } }

        public Selection Value { get { return this; } }
    }
}
