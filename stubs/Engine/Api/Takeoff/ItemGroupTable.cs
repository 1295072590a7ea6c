// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ItemGroupTable, the document's TK_ItemGroups table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class ItemGroupTable : TakeoffTable
    {
        internal ItemGroupTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_ItemGroups", LcTkTableEnum.eITEM_GROUPS)
        {
            Parent = Column("Parent", "INTEGER");
            Name = Column("Name", "TEXT");
            Description = Column("Description", "TEXT");
            WBS = Column("WBS", "TEXT");
            CatalogId = Column("CatalogId", "GUID");
            Comment = Column("Comment", "TEXT");
            Status = Column("Status", "INTEGER");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition Parent { get; private set; }
        public TakeoffColumnDefinition Name { get; private set; }
        public TakeoffColumnDefinition Description { get; private set; }
        public TakeoffColumnDefinition WBS { get; private set; }
        public TakeoffColumnDefinition CatalogId { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
        public TakeoffColumnDefinition Status { get; private set; }
    }
}
