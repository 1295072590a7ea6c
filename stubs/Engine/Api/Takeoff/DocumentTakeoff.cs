// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff, the document's takeoff data: its tables
// in the document's SQLite database (made when the database is first opened) and the current takeoff
// selection.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class DocumentTakeoff
    {
        private readonly List<TakeoffTable> m_tables;

        internal DocumentTakeoff(Document document)
        {
            Document = document;
            ItemGroups = new ItemGroupTable(this);
            Items = new ItemTable(this);
            Steps = new StepTable(this);
            StepResources = new StepResourceTable(this);
            ResourceGroups = new ResourceGroupTable(this);
            Resources = new ResourceTable(this);
            Objects = new ObjectTable(this);
            ObjectSteps = new ObjectStepTable(this);
            ObjectResources = new ObjectResourceTable(this);
            SheetIds = new SheetIdTable(this);
            MappedItems = new MappedItemTable(this);
            m_tables = new List<TakeoffTable> { ItemGroups, Items, Steps, StepResources, ResourceGroups, Resources, Objects, ObjectSteps, ObjectResources, MappedItems };
            if (Database.IsOpen)
                CreateTables();
            else
                Database.Created += (s, e) => CreateTables();
        }

        public Document Document { get; private set; }
        public DocumentDatabase Database { get { return Document.Database; } }

        public ItemGroupTable ItemGroups { get; private set; }
        public ItemTable Items { get; private set; }
        public StepTable Steps { get; private set; }
        public StepResourceTable StepResources { get; private set; }
        public ResourceGroupTable ResourceGroups { get; private set; }
        public ResourceTable Resources { get; private set; }
        public ObjectTable Objects { get; private set; }
        public ObjectStepTable ObjectSteps { get; private set; }
        public ObjectResourceTable ObjectResources { get; private set; }

        public SheetIdTable SheetIds { get; private set; }

        public SheetIdTable GetSheetIdTable()
        {
            return SheetIds;
        }

        public TakeoffSelection CurrentSelection { get; } = new TakeoffSelection();
        public TakeoffProjectSetting ProjectSetting { get; } = new TakeoffProjectSetting();

        public static DocumentTakeoff TakeoffInstance(Document document)
        {
            return document.GetTakeoff();
        }

        private void CreateTables()
        {
            using (var cmd = Database.Value.CreateCommand())
            {
                cmd.CommandText = LcTkUtility.ExtraTablesSql();
                cmd.ExecuteNonQuery();
            }
            foreach (var table in m_tables.Concat(new[] { SheetIds }))
            {
                using (var cmd = Database.Value.CreateCommand())
                {
                    cmd.CommandText = table.CreateSql();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>The table of that kind, or null.</summary>
        public TakeoffTable GetTakeoffTable(LcTkTableEnum table)
        {
            return m_tables.FirstOrDefault(t => t.TableEnum == table);
        }

        internal TakeoffTable GetTakeoffTable(string dbTableName)
        {
            return m_tables.FirstOrDefault(t => string.Equals(t.DbTableName, dbTableName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
