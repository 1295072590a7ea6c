// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.StepResourceTable, the document's TK_StepResources table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class StepResourceTable : TakeoffTable
    {
        internal StepResourceTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_StepResources", LcTkTableEnum.StepResource)
        {
            StepId = Column("StepId", "INTEGER");
            ResourceId = Column("ResourceId", "INTEGER");
            Description = Column("Description", "TEXT");
            CatalogId = Column("CatalogId", "GUID");
            Comment = Column("Comment", "TEXT");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition StepId { get; private set; }
        public TakeoffColumnDefinition ResourceId { get; private set; }
        public TakeoffColumnDefinition Description { get; private set; }
        public TakeoffColumnDefinition CatalogId { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
    }
}
