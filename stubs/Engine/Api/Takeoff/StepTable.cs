// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.StepTable, the document's TK_Steps table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class StepTable : TakeoffTable
    {
        internal StepTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_Steps", LcTkTableEnum.LcTkTableStep)
        {
            ItemId = Column("ItemId", "INTEGER");
            Name = Column("Name", "TEXT");
            Description = Column("Description", "TEXT");
            CatalogId = Column("CatalogId", "GUID");
            Comment = Column("Comment", "TEXT");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition ItemId { get; private set; }
        public TakeoffColumnDefinition Name { get; private set; }
        public TakeoffColumnDefinition Description { get; private set; }
        public TakeoffColumnDefinition CatalogId { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
    }
}
