// Host API stand-in: DocumentTakeoff (partial), the table of the global map rules (which model property gives
// a takeoff variable its model value).
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class DocumentTakeoff
    {
        public MappedItemTable MappedItems { get; private set; }
    }
}
