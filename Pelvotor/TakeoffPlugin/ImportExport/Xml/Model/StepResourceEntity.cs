using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model
{
    /// <summary>
    /// A row of the StepResources table: a resource used by a step. ResourceCatalogId names the
    /// resource by its catalog id, so the link survives an export and import.
    /// </summary>
    public class StepResourceEntity : Entity
    {
        public StepResourceEntity()
        {
            // -1 means the row is not yet linked to a step or resource row.
            this.StepId     = -1;
            this.ResourceId = -1;
        }

        public long           StepId            { get; set; }
        public long           ResourceId        { get; set; }
        public string         Description       { get; set; }
        public System.Guid    CatalogId         { get; set; }
        public System.Guid    ResourceCatalogId { get; set; }
        public object         Comment           { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().StepResources;
        }
    }
}
