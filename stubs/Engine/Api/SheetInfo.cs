// Host API stand-in: Autodesk.Pelvotor.Api.SheetInfo, one sheet of a document, known by its id.
namespace Autodesk.Pelvotor.Api
{
    public class SheetInfo
    {
        internal SheetInfo(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
