using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model
{
    /// <summary>
    /// A row of the Items table as the catalog import/export carries it. A null Parent marks an item
    /// outside any group.
    /// </summary>
    public class ItemEntity : Entity
    {
        public ItemEntity()
        {
            this.Parent = null;
        }

        public long?             Parent        { get; set; }
        public string            Name          { get; set; }
        public string            WBS           { get; set; }
        public string            Description   { get; set; }
        public double            Transparency  { get; set; }
        public long              Color         { get; set; }
        public double            LineThickness { get; set; }
        public System.Guid       CatalogId     { get; set; }
        public long?             Status        { get; set; }
        public object            Comment       { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().Items;
        }
    }
}
