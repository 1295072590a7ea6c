// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ItemTable, the document's TK_Items table (see TakeoffTable);
// when an item's variables are written, its objects' values are worked out again (see ObjectTable).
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

        /// <summary>The item's objects are worked out again from its formulas.</summary>
        internal override void VariablesWritten(long rowId)
        {
            var objects = new System.Collections.Generic.List<long>();
            using (var cmd = DocumentTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT rowid FROM " + DocumentTakeoff.Objects.DbTableName + " WHERE " + DocumentTakeoff.Objects.Parent.Name + " = @id";
                LcTkTableUtility.Add(cmd, "@id", rowId);
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        objects.Add(System.Convert.ToInt64(reader[0]));
            }
            foreach (long id in objects)
                DocumentTakeoff.Objects.UpdateVariables(id, DocumentTakeoff.Objects.SelectVariables(id));
        }
    }
}
