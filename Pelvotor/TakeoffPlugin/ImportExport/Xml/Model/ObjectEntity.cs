using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model
{
    /// <summary>
    /// A row of the Objects table: one model item (or 2D markup) taken off to an item.
    /// </summary>
    public class ObjectEntity : Entity
    {
        public ObjectEntity()
        {
            // -1 means the object is not yet linked to an item row.
            this.Parent = -1;
        }

        public long           Parent           { get; set; }
        public string         WBS              { get; set; }
        public System.Guid?   ModelItemId      { get; set; }
        public System.Guid?   SavedViewpointId { get; set; }
        public long?          SheetId          { get; set; }
        public long?          Status           { get; set; }
        public object         Comment          { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().Objects;
        }
    }
}
