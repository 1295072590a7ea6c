// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ObjectTable, the document's TK_Objects table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class ObjectTable : TakeoffTable
    {
        internal ObjectTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_Object", LcTkTableEnum.eOBJECTS)
        {
            Parent = Column("Parent", "INTEGER");
            ModelItemId = Column("ModelItemId", "GUID");
            SheetId = Column("SheetId", "INTEGER");
            SavedViewpointId = Column("SavedViewpointId", "GUID");
            WBS = Column("WBS", "TEXT");
            Comment = Column("Comment", "TEXT");
            Status = Column("Status", "INTEGER");
            AddQuantityVariables(true);
        }

        public TakeoffColumnDefinition Parent { get; private set; }
        public TakeoffColumnDefinition ModelItemId { get; private set; }
        public TakeoffColumnDefinition SheetId { get; private set; }
        public TakeoffColumnDefinition SavedViewpointId { get; private set; }
        public TakeoffColumnDefinition WBS { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
        public TakeoffColumnDefinition Status { get; private set; }
    }
}
