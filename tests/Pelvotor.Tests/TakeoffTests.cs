// Quantification (013): catalog import and export, quantity export and the model refresh comparison,
// through the takeoff's own classes over the document database (engine stand-in, SQLite).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ContextMenu;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport;
using Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// Every test runs over the main document's takeoff database, which outlives each test
    /// instance; the constructor empties the takeoff tables so no test sees rows another one left.
    /// </summary>
    public class TakeoffTests : IDisposable
    {
        /// <summary>
        /// Catalog files must carry the version 10.0 catalog namespace; a file in the 9.0 namespace
        /// is refused whole (see CatalogOfAnotherVersionIsRefusedAndNothingIsImported).
        /// </summary>
        private const string CatalogNs = "http://download.autodesk.com/us/pelvotor/schemas/nw-TakeoffCatalog-10.0.xsd";
        /// <summary>
        /// A folder per test instance; the "N" format gives 32 hex digits with no dashes, so
        /// concurrent runs never share exported files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "takeoff-" + Guid.NewGuid().ToString("N"));

        public TakeoffTests()
        {
            Directory.CreateDirectory(m_dir);
            // Rows are deleted, not tables dropped, so the schema the document built stays in
            // place for the next test.
            foreach (string table in new[] { "TK_ItemGroups", "TK_Items", "TK_Steps", "TK_StepResources", "TK_ResourceGroups", "TK_Resources", "TK_Object", "TK_ObjectSteps", "TK_ObjectResources", "TK_SheetIds" })
                Sql("DELETE FROM " + table);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Read on every use, so it always reaches the takeoff of the document that is current now.
        /// </summary>
        private static DocumentTakeoff Takeoff { get { return Application.MainDocument.GetTakeoff(); } }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, or null when there is none; IDs
        /// and counts come back as long, hence the (long) casts and the 0L, 1L and 2L comparisons.
        /// </summary>
        private static object Sql(string sql)
        {
            using (PelvotorCommand cmd = Takeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        // A wall 3.0 long in a model of the stand-in document.
        private static ModelItem WallOfLength3(out Model model)
        {
            var wall = new ModelItem("Wall");
            var category = new PropertyCategory("LcOaElement", "Element");
            category.Properties.Add(new DataProperty("Length", "Length", VariantData.FromDoubleLength(3.0)));
            wall.PropertyCategories.Add(category);
            // The model goes back through out so the caller can remove it; a model left in the
            // document would be seen by later tests.
            model = new Model("takeoff.nwd", wall);
            Application.MainDocument.Models.Add(model);
            return wall;
        }

        private string Write(string name, string xml)
        {
            string file = Path.Combine(m_dir, name);
            File.WriteAllText(file, xml);
            return file;
        }

        // A catalog: a concrete group with a wall item whose step uses the resource "Formwork".
        private string Catalog()
        {
            // The step resource names its resource only by ResourceCatalogId (the id of
            // "Formwork"), so the import has to resolve that reference across the two trees.
            return Write("catalog.xml",
                "<Takeoff xmlns='" + CatalogNs + "'><Catalog>" +
                "<ResourceGroup Name='Labour' RBS='1' CatalogId='11111111-0000-0000-0000-000000000001'>" +
                "<Resource Name='Formwork' RBS='1.1' CatalogId='11111111-0000-0000-0000-000000000002' /></ResourceGroup>" +
                "<ItemGroup Name='Concrete' WBS='3' CatalogId='22222222-0000-0000-0000-000000000001'>" +
                "<Item Name='Wall' WBS='3.1' Transparency='0.5' Color='255' LineThickness='1' CatalogId='22222222-0000-0000-0000-000000000002'>" +
                "<VariableCollection><Variable Name='Length' Formula='2*3' Units='Meters' /></VariableCollection>" +
                "<Step Name='Pour' CatalogId='22222222-0000-0000-0000-000000000003'>" +
                "<StepResource Description='Forms' CatalogId='22222222-0000-0000-0000-000000000004' ResourceCatalogId='11111111-0000-0000-0000-000000000002' />" +
                "</Step></Item></ItemGroup></Catalog></Takeoff>");
        }

        /// <summary>
        /// Answers every file prompt with File and never cancels.
        /// </summary>
        private sealed class Prompt : IPromptForOpenFileName
        {
            public string File;
            public bool PromptForFilename(string caption, string filter, string dir, out string name) { name = File; return true; }
        }

        /// <summary>
        /// Counts the messages without showing them; their text is dropped.
        /// </summary>
        private sealed class Messages : IShowMessage
        {
            public int Count;
            public void ShowMessage(string message, string caption) { Count++; }
        }

        /// <summary>
        /// Parses the file and imports its root directly, so no prompt or message is involved;
        /// Import must report success.
        /// </summary>
        private static void Import(string file)
        {
            var root = new XMLFilePaser(file).ParseCatalog();
            Assert.True(new ImportCatalog().Import(new DatabaseCatalogImporter(), root));
        }

        [Fact]
        public void CatalogImportWritesItemsStepsAndTheirResources()
        {
            Import(Catalog());

            Assert.Equal("Wall", Sql("SELECT Name FROM TK_Items WHERE Parent = (SELECT ID FROM TK_ItemGroups WHERE Name = 'Concrete')"));
            // The join through TK_StepResources only yields "Formwork" when the step's resource
            // reference was resolved to the imported resource row.
            Assert.Equal("Formwork", Sql("SELECT r.Name FROM TK_StepResources sr JOIN TK_Resources r ON r.ID = sr.ResourceId " +
                                         "JOIN TK_Steps s ON s.ID = sr.StepId WHERE s.Name = 'Pour'"));
            Assert.Equal("2*3", Sql("SELECT LengthFormula FROM TK_Items WHERE Name = 'Wall'"));
        }

        [Fact]
        public void CatalogOfAnotherVersionIsRefusedAndNothingIsImported()
        {
            // The import below goes through the prompt, so a refusal can only surface as a
            // message.
            string file = Write("old.xml", "<Takeoff xmlns='http://download.autodesk.com/us/pelvotor/schemas/nw-TakeoffCatalog-9.0.xsd'><Catalog>" +
                                           "<ItemGroup Name='Old' /></Catalog></Takeoff>");
            var messages = new Messages();
            var import = new ImportCatalog { Prompt = new Prompt { File = file }, Message = messages };

            import.Import(new DatabaseCatalogImporter());

            // Exactly one message and no group rows: the version check runs before anything is
            // written.
            Assert.Equal(1, messages.Count);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM TK_ItemGroups"));
        }

        [Fact]
        public void ExportedCatalogImportsAgain()
        {
            Import(Catalog());
            string exported = Path.Combine(m_dir, "exported.xml");

            new CatalogXMLExporter().TakeoffNodeToXML(new DatabaseCatalogParser().ParseDatabase(null), exported, null);
            TakeoffNode again = new XMLFilePaser(exported).ParseCatalog();

            var group = again.RootNodes.OfType<ItemGroupNode>().Single();
            var item = group.Children.OfType<ItemNode>().Single();
            // Entity is cast to ItemEntity to read its Name.
            Assert.Equal("Wall", ((Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model.ItemEntity)item.Entity).Name);
            Assert.Equal("2*3", item.Entity.Variables.GetItem(item.Entity.Variables.Find("Length")).Formula);
            Assert.Single(again.RootNodes.OfType<ResourceGroupNode>());
        }

        private sealed class Resolver : IResolveCatalogItemConflict
        {
            public List<string> Conflicts = new List<string>();
            /// <summary>
            /// Records every conflict message and always answers Replace, so each conflicting item
            /// takes the file's values.
            /// </summary>
            public CatalogItemConflictResult ResolveConflict(string message, string caption) { Conflicts.Add(message); return CatalogItemConflictResult.Replace; }
        }

        // A catalog exported and imported again: a row with no catalog id is not doubled; the item whose formula
        // changed goes to the resolver, which replaces it.
        [Fact]
        public void ReimportedCatalogHandsTheChangedItemToTheResolver()
        {
            Import(Catalog());
            // Columns is inserted with no CatalogId; on reimport it must match its existing row
            // and not be added again (the count stays 2).
            Sql("INSERT INTO TK_Items (Parent, Name, WBS, Color, Transparency) VALUES ((SELECT ID FROM TK_ItemGroups), 'Columns', '3.2', 255, 0.5)");
            string exported = Path.Combine(m_dir, "exported.xml");
            new CatalogXMLExporter().TakeoffNodeToXML(new DatabaseCatalogParser().ParseDatabase(null), exported, null);
            // Turns Wall's formula from 2*3 into 2*4 in the exported file; the replace relies on
            // the exporter writing the attribute with double quotes.
            File.WriteAllText(exported, File.ReadAllText(exported).Replace("Formula=\"2*3\"", "Formula=\"2*4\""));
            var resolver = new Resolver();

            Assert.True(new ImportCatalog().Import(new DatabaseCatalogImporter { Resolver = resolver }, new XMLFilePaser(exported).ParseCatalog()));

            // Only Wall differs from the database, so it is the only conflict, and the message the
            // resolver gets is the item's name alone.
            Assert.Equal(new[] { "Wall" }, resolver.Conflicts);
            Assert.Equal("2*4", Sql("SELECT LengthFormula FROM TK_Items WHERE Name = 'Wall'"));
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM TK_Items"));
        }

        [Fact]
        public void QuantityExportWritesTheObjectsOfAnItemWithTheirValues()
        {
            Import(Catalog());
            long item = (long)Sql("SELECT ID FROM TK_Items WHERE Name = 'Wall'");
            Sql("INSERT INTO TK_Object (Parent, WBS, Length) VALUES (" + item + ", '1', 4.5)");
            string exported = Path.Combine(m_dir, "quantities.xml");

            new QuantityXMLExporter().TakeoffNodeToXML(new DatabaseQuantityParser().ParseDatabase(null), exported, null);

            var doc = new XmlDocument();
            doc.Load(exported);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("q", "http://download.autodesk.com/us/pelvotor/schemas/nw-TakeoffQuantity-10.0.xsd");
            // The exported elements sit in the quantity namespace, so the XPath needs the prefix;
            // without it the query matches nothing.
            XmlElement length = (XmlElement)doc.SelectSingleNode("//q:Item[@Name='Wall']/q:Object/q:VariableCollection/q:Variable[@Name='Length']", ns);
            Assert.Equal("4.5", length.GetAttribute("Value"));
            // The catalog parser also reads a quantity export.
            Assert.NotNull(new XMLFilePaser(exported).ParseCatalog());
        }

        [Fact]
        public void ModelRefreshComparesTheTakenOffValuesWithTheModel()
        {
            ModelItem wall = WallOfLength3(out Model model);
            try
            {
                Sql("INSERT INTO TK_Items (Name) VALUES ('Wall')");
                // The only item row, so SELECT ID returns its id.
                long item = (long)Sql("SELECT ID FROM TK_Items");
                using (PelvotorCommand cmd = Takeoff.Database.Value.CreateCommand())
                {
                    // The object is tied to the wall through its InstanceGuid and records a model
                    // length of 2.0 metres, while the model reports 3.0.
                    cmd.CommandText = "INSERT INTO TK_Object (Parent, ModelItemId, ModelLength, ModelLengthUnits) VALUES (@item, @guid, 2.0, @units)";
                    var p = cmd.CreateParameter(); p.ParameterName = "@item"; p.Value = item; cmd.Parameters.Add(p);
                    p = cmd.CreateParameter(); p.ParameterName = "@guid"; p.Value = wall.InstanceGuid; cmd.Parameters.Add(p);
                    p = cmd.CreateParameter(); p.ParameterName = "@units"; p.Value = (int)TakeoffUnits.Meters; cmd.Parameters.Add(p);
                    cmd.ExecuteNonQuery();
                }
                long row = (long)Sql("SELECT ID FROM TK_Object");

                // Length differs (2.0 recorded, 3.0 in the model), so its status is Value and the
                // object is Changed; Width, on neither side, stays Same.
                var changed = TakeoffVariableCompareUtillity.GetTakeoffVariableCollectionCompare(row, Takeoff.Objects.SelectVariables(row));
                Assert.Equal(ModelRefreshStatus.Changed, changed.Status);
                Assert.Equal(ModelRefreshPropertyStatus.Value, changed.GetVariableCompare("Length").PropertyStatus);
                Assert.Equal(ModelRefreshPropertyStatus.Same, changed.GetVariableCompare("Width").PropertyStatus);

                // Once the model is removed the guid resolves to no item, so the object reads as
                // Deleted.
                Application.MainDocument.Models.Remove(model);
                var deleted = TakeoffVariableCompareUtillity.GetTakeoffVariableCollectionCompare(row, Takeoff.Objects.SelectVariables(row));
                Assert.Equal(ModelRefreshStatus.Deleted, deleted.Status);
            }
            finally
            {
                // Runs even when an assert fails, so later tests never see the wall.
                Application.MainDocument.Models.Remove(model);
            }
        }
    

        [Fact]
        public void ExcelExportNumbersItemsOfTheSameName()
        {
            Import(Catalog());
            // A second item named Wall in the same group, at WBS 3.2.
            Sql("INSERT INTO TK_Items (Parent, Name, WBS) VALUES ((SELECT ID FROM TK_ItemGroups WHERE Name = 'Concrete'), 'Wall', '3.2')");
            long item = (long)Sql("SELECT MIN(ID) FROM TK_Items WHERE Name = 'Wall'");
            Sql("INSERT INTO TK_Object (Parent, WBS, Length) VALUES (" + item + ", '1', 4.5)");
            string file = Path.Combine(m_dir, "export.xlsx");
            // The export is read back as tab-separated text in bracketed sections.
            Assert.True(new ExportXls().Export(file, false));

            // The lines after the "[All data]" header, up to the next bracketed section.
            var allData = File.ReadAllLines(file).SkipWhile(l => l != "[All data]").Skip(1).TakeWhile(l => !l.StartsWith("[")).ToList();
            // The fifth column holds the item name; Distinct is there because an item can fill
            // several rows.
            var items = allData.Select(l => l.Split('\t')[4]).Where(n => n.StartsWith("Wall")).Distinct().ToList();
            // Items that share a name are told apart by a number in brackets after a space.
            Assert.Equal(new[] { "Wall (1)", "Wall (2)" }, items);
        }

        [Fact]
        public void ProjectSetupWizardCreatesTheProjectWithABuiltInCatalog()
        {
            var messages = new Messages();
            var wizard = new ProjectSetupWindowVM { Message = messages };
            // Single throws unless exactly one built-in catalog is named CSI-16.
            wizard.SelectedCatalog = wizard.ListedCatalogs.Single(c => c.Name == "CSI-16");

            Assert.True(wizard.CreateProject());

            // No message means the setup reported no error.
            Assert.Equal(0, messages.Count);
            Assert.True(Takeoff.GetHasSetUp());
            Assert.Equal("Concrete", Sql("SELECT Name FROM TK_ItemGroups WHERE WBS = '3'"));
        }

        [Fact]
        public void MasterResourceEditorWritesTheEditWhenTheDialogIsAccepted()
        {
            Import(Catalog());
            long id = (long)Sql("SELECT ID FROM TK_Resources WHERE Name = 'Formwork'");
            var dialog = new ResourceEditorDialogVM(true);
            // Edits are held until the dialog is accepted: right after SetEntityProperty the
            // database still holds the old name.
            dialog.ResourceEditorVM.NeedPendChangesToDb = true;
            dialog.ResourceEditorVM.EntityId = id;

            Assert.True(dialog.ResourceEditorVM.SetEntityProperty("Name", "Shuttering"));
            Assert.Equal("Formwork", Sql("SELECT Name FROM TK_Resources WHERE ID = " + id));
            dialog.OnDialogAccepted(null);

            Assert.Equal("Shuttering", Sql("SELECT Name FROM TK_Resources WHERE ID = " + id));
            // Only the edited property is written; RBS keeps its imported value.
            Assert.Equal("1.1", Sql("SELECT RBS FROM TK_Resources WHERE ID = " + id));
        }

        // The workbook pane as the take-off sees it (open, in item view, hiding nothing): the
        // dependence the take-off offers for replacing the WPF workbook.
        private sealed class OpenWorkbook : ModelTakeoffExternalDependence
        {
            /// <summary>
            /// Reports a non-null workbook in item view with nothing hidden; the row selection
            /// calls do nothing, as there is no tree to select in.
            /// </summary>
            private sealed class Window : WorkbookWindowVMProxy
            {
                public override bool IsNull { get { return false; } }
                public override bool IsItemView { get { return true; } }
                public override bool IsTakeoffHidden { get { return false; } }
                public override bool IsOthersHidden { get { return false; } }
                public override void SelectRowinItemViewTree(long rowID, LcTkTableEnum entity_type) { }
                public override void SelectRowsinObjectViewPanel(List<long> object_ids, LcTkTableEnum parent_type, long parent_id) { }
                public override void SelectRowsinItemViewTree(Collection<KeyValuePair<long, LcTkTableEnum>> row_ids) { }
            }

            public OpenWorkbook() { WorkbookWindowVM = new Window(); }
            public override bool WorkbookPaneVisible { get { return true; } }
            public override bool WorkbookPaneIsNull { get { return false; } }
        }

        // "Take off to" (selection context menu): a wall 3.0 long, selected, becomes an object of the item selected
        // in the workbook (what TakeoffToCommandPlugin, licence-guarded, checks and runs); then the check.
        private static void TakeOffAWallTo(long item, Action check)
        {
            ModelItem wall = WallOfLength3(out Model model);
            try
            {
                // The takeoff is marked set up and the takeoff selection is cleared, so the chosen
                // item is the only target.
                Takeoff.SetHasSetUp(true);
                TakeoffSelection selection = Takeoff.CurrentSelection;
                foreach (TakeoffTableSelection rows in new[] { selection.ItemGroups, selection.Items, selection.Steps, selection.StepResources })
                    rows.Clear();
                selection.Items.Add(item);
                Application.MainDocument.CurrentSelection.Clear();
                Application.MainDocument.CurrentSelection.Add(wall);
                // Installed before CanExecute, which is asserted true with this open workbook in
                // place.
                BaseTakeoff.SetExternalDependence(new OpenWorkbook());

                Assert.True(new TakeoffToCommandPlugin().CanExecute().IsEnabled);
                Assert.True(new ModelTakeoff().ExecuteModelTakeoffCmd(ModelTakeoffOperationType.TakeoffToSelection));
                check();
            }
            finally
            {
                // A fresh default dependence is put back so later tests never see an open
                // workbook.
                BaseTakeoff.SetExternalDependence(new ModelTakeoffExternalDependence());
                Takeoff.CurrentSelection.Items.Clear();
                Takeoff.CurrentSelection.Objects.Clear();
                Application.MainDocument.CurrentSelection.Clear();
                Application.MainDocument.Models.Remove(model);
            }
        }

        // The object has the model's length; the item's formula reaches it, and it gets its value from it; the
        // quantity export carries that value.
        [Fact]
        public void TakeOffToItemAddsTheSelectedModelItemAsAnObjectWithItsQuantity()
        {
            // ModelLength is 3.0 from the wall, so the formula gives Length 3.0 * 2 = 6.0.
            Sql("INSERT INTO TK_Items (Name, LengthFormula) VALUES ('Walls', 'ModelLength * 2')");
            long item = (long)Sql("SELECT ID FROM TK_Items");
            TakeOffAWallTo(item, () =>
            {
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM TK_Object"));
                Assert.Equal(item, Sql("SELECT Parent FROM TK_Object"));
                Assert.Equal(3.0, Convert.ToDouble(Sql("SELECT ModelLength FROM TK_Object")));
                long row = (long)Sql("SELECT ID FROM TK_Object");
                TakeoffVariableCollection variables = Takeoff.Objects.SelectVariables(row);
                Assert.Equal("ModelLength * 2", variables.GetItem(variables.Find("Length")).InheritedFormula);
                Assert.Equal(6.0, Convert.ToDouble(Sql("SELECT Length FROM TK_Object")));

                string exported = Path.Combine(m_dir, "quantities.xml");
                new QuantityXMLExporter().TakeoffNodeToXML(new DatabaseQuantityParser().ParseDatabase(null), exported, null);
                // The quantity export writes 6.0 as "6".
                Assert.Contains("<Variable Name=\"Length\" Value=\"6\"", File.ReadAllText(exported));
            });
        }

        // The workbook's delete (its view model is WPF): the model takeoff lies on the current sheet, so the model
        // refresh compares it and the delete takes it without asking.
        [Fact]
        public void ModelTakeoffOnTheCurrentSheetIsRefreshedAndDeleted()
        {
            Sql("INSERT INTO TK_Items (Name) VALUES ('Walls')");
            TakeOffAWallTo((long)Sql("SELECT ID FROM TK_Items"), () =>
            {
                long row = (long)Sql("SELECT ID FROM TK_Object");
                Assert.True(new ModelRefresh().Refresh());
                // The object has to be in the current takeoff selection for CanDeleteObjects to
                // allow the delete.
                Takeoff.CurrentSelection.Objects.Add(row);
                Assert.True(BaseTakeoff.CanDeleteObjects());
                var rows = new DataTable();
                // One row per object to delete, keyed by the ID column under the name the takeoff
                // uses.
                rows.Columns.Add(LcTkUtility.ConfigTableIDColumnName, typeof(long));
                rows.Rows.Add(row);

                // The delete's result picks commit or rollback; on a false result the row would
                // stay and the count check would fail.
                DatabaseUtilities.DBExecute(connection =>
                {
                    using (ProgressDisposable progress = ProgressHelper.BeginProgress("", ""))
                        return BaseTakeoff.DeleteSelectedObjects(connection, new ReadOnlyCollection<object>(rows.DefaultView.Cast<object>().ToList()),
                            LcTkTableEnum.eOBJECTS, progress.Progress) ? EndTransactionType.Commit : EndTransactionType.Rollback;
                });

                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM TK_Object"));
            });
        }

        // The item catalog pane's tree (the one ItemCatalogVM hands its view; that VM holds WPF dialog hosts, which
        // Mono cannot load): the catalog's groups and items, each item named with the count of its objects.
        [Fact]
        public void ItemCatalogTreeShowsTheCatalogsGroupsAndItems()
        {
            Import(Catalog());
            // One object under the single imported item; it gives the count shown in the item's
            // name.
            Sql("INSERT INTO TK_Object (Parent, WBS) VALUES ((SELECT ID FROM TK_Items), '1')");
            using (var tree = new CatalogTreeVM(new ItemTreeBuilder()))
            {
                tree.FillData(Application.MainDocument.Database.Value);

                var rows = tree.GridTable.Rows.Cast<DataRow>().ToList();
                // Single fails if the tree holds more than one group or item row.
                DataRow group = rows.Single(r => (LcTkTableEnum)r["Type"] == LcTkTableEnum.eITEM_GROUPS);
                DataRow item = rows.Single(r => (LcTkTableEnum)r["Type"] == LcTkTableEnum.eITEMS);
                Assert.Equal("Concrete", group["Name"]);
                // The tree links an item to its group through UIParent, set to the group's ID.
                Assert.Equal(group["ID"], item["UIParent"]);
                // The object count follows the name with no space, unlike the Excel export's "Wall
                // (1)".
                Assert.Equal("Wall(1)", item["DisplayName"]);
                tree.ClearLastSession();
            }
        }

        // A step resource's name edited in the item catalog tree (the row shows the name of the resource the step
        // uses): that resource is renamed, and no other.
        [Fact]
        public void RenamingAStepResourceInTheCatalogTreeRenamesTheResourceItUses()
        {
            // Rebar is added before the import; a rename that reached any resource other than the
            // step's own would change it, and exactly one Rebar has to remain.
            Sql("INSERT INTO TK_Resources (Name, RBS) VALUES ('Rebar', '2')");
            Import(Catalog());
            using (var tree = new CatalogTreeVM(new ItemTreeBuilder()))
            {
                tree.FillData(Application.MainDocument.Database.Value);

                // Setting the Name cell writes through to the database, as the next asserts show.
                tree.GridTable.Rows.Cast<DataRow>().Single(r => (LcTkTableEnum)r["Type"] == LcTkTableEnum.StepResource)["Name"] = "Shuttering";

                Assert.Equal("Shuttering", Sql("SELECT r.Name FROM TK_StepResources sr JOIN TK_Resources r ON r.ID = sr.ResourceId"));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM TK_Resources WHERE Name = 'Rebar'"));
                tree.ClearLastSession();
            }
        }

        // The takeoff UI's hold on the document, as the workbook pane takes it when the takeoff loads and lets it go
        // when the takeoff unloads: after an unload and a load, a tool change reaches the panels once.
        [Fact]
        public void AfterTheTakeoffUnloadsAndLoadsAToolChangeReachesThePanelsOnce()
        {
            // The takeoff UI is a single shared instance, so the handler and registration are
            // removed in finally.
            var ui = TakeoffPanelBaseVM.TakeoffUIInstance.Instance;
            int toolChanges = 0;
            EventHandler<EventArgs> count = (sender, args) => toolChanges++;
            ui.DocumentToolChanged += count;
            try
            {
                // Register, unregister, register: the count of 1 shows the unregister dropped the
                // first hook; a leftover hook would make it 2.
                ui.RegisterDatabaseChangedEvent();
                ui.UnRegisterDatabaseChangedEvent();
                ui.RegisterDatabaseChangedEvent();

                Application.MainDocument.Tool.Value = Tool.Select;

                Assert.Equal(1, toolChanges);
            }
            finally
            {
                ui.UnRegisterDatabaseChangedEvent();
                ui.DocumentToolChanged -= count;
            }
        }

        // A catalog item made without a name (as "take off to a new item" and the 2D tools make it) takes
        // the engine's default item name, and the catalog tree lists it.
        [Fact]
        public void ANewItemWithoutANameIsNamedAndListedInTheCatalogTree()
        {
            // Created with an empty name and no objects, so the tree shows the default name
            // followed by (0).
            TakeoffUtilities.CreateTakeoffItem(Takeoff.Database.Value, string.Empty, string.Empty, null);
            using (var tree = new CatalogTreeVM(new ItemTreeBuilder()))
            {
                tree.FillData(Application.MainDocument.Database.Value);

                Assert.Equal("New Item(0)", tree.GridTable.Rows.Cast<DataRow>().Single()["DisplayName"]);
                tree.ClearLastSession();
            }
        }
    }
}
