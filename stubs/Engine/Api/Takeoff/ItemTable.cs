// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ItemTable, the document's TK_Items table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class ItemTable : TakeoffTable
    {
        internal ItemTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_Items", LcTkTableEnum.eITEMS)
        {
            Parent = Column("Parent", "INTEGER");
            Name = Column("Name", "TEXT");
            Description = Column("Description", "TEXT");
            WBS = Column("WBS", "TEXT");
            CatalogId = Column("CatalogId", "GUID");
            Color = Column("Color", "INTEGER");
            Transparency = Column("Transparency", "REAL");
            LineThickness = Column("LineThickness", "REAL DEFAULT 1");  // a new item draws its markups one unit thick
            CountSymbol = Column("CountSymbol", "INTEGER");
            CountSize = Column("CountSize", "REAL");
            Comment = Column("Comment", "TEXT");
            Status = Column("Status", "INTEGER");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition Parent { get; private set; }
        public TakeoffColumnDefinition Name { get; private set; }
        public TakeoffColumnDefinition Description { get; private set; }
        public TakeoffColumnDefinition WBS { get; private set; }
        public TakeoffColumnDefinition CatalogId { get; private set; }
        public TakeoffColumnDefinition Color { get; private set; }
        public TakeoffColumnDefinition Transparency { get; private set; }
        public TakeoffColumnDefinition LineThickness { get; private set; }
        public TakeoffColumnDefinition CountSymbol { get; private set; }
        public TakeoffColumnDefinition CountSize { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
        public TakeoffColumnDefinition Status { get; private set; }
    }
}
