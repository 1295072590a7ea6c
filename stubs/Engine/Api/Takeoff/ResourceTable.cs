// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ResourceTable, the document's TK_Resources table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class ResourceTable : TakeoffTable
    {
        internal ResourceTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_Resources", LcTkTableEnum.eRESOURCES)
        {
            Parent = Column("Parent", "INTEGER");
            Name = Column("Name", "TEXT");
            Description = Column("Description", "TEXT");
            RBS = Column("RBS", "TEXT");
            CatalogId = Column("CatalogId", "GUID");
            Comment = Column("Comment", "TEXT");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition Parent { get; private set; }
        public TakeoffColumnDefinition Name { get; private set; }
        public TakeoffColumnDefinition Description { get; private set; }
        public TakeoffColumnDefinition RBS { get; private set; }
        public TakeoffColumnDefinition CatalogId { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
    }
}
