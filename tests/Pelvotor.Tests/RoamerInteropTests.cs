using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI;
using Xunit;

namespace Pelvotor.Tests
{
    public class RoamerInteropTests
    {
        [Fact]
        public void EditingACopiedLinkIsReadBackAndLeavesTheOriginal()
        {
            Hyperlink original = new Hyperlink("Spec", "file:///specs/a.pdf");
            // The edit goes to the copy; the original must keep its name and have no category.
            Hyperlink copy = Links.Copy(original);
            NamedConstant label = new NamedConstant("Label");

            Links.Update(copy, "Spec rev B", "file:///specs/b.pdf", label);

            Assert.Equal("Spec rev B", copy.Name);
            Assert.Equal("file:///specs/b.pdf", copy.URL);
            Assert.Equal(label, Links.GetCategory(copy));
            Assert.Equal("Spec", original.Name);
            Assert.Null(Links.GetCategory(original));
        }

        [Fact]
        public void DataToolsLinkCommittedToTheDocumentIsReadBackWithItsSettings()
        {
            // Both DataTools share one document: what the first commits, the second reads.
            Document doc = new Document();
            using (DataTools tools = new DataTools(doc))
            {
                tools.BeginChanges(false);
                // The first link in a fresh document has index 0, which is where it is read back.
                int idx = tools.NewLink("Parts");
                tools.SetSqlString(idx, "SELECT * FROM parts");
                tools.SetHoldOpenStatus(idx, true);
                tools.CommitChanges(false);
            }

            using (DataTools tools = new DataTools(doc))
            {
                // Reading also begins a change set. It is not committed, and disposing the tools
                // ends it.
                tools.BeginChanges(false);
                Assert.Equal(new[] { "Parts" }, tools.GetLinks());
                Assert.Equal("SELECT * FROM parts", tools.GetSqlString(0));
                Assert.True(tools.GetHoldOpenStatus(0));
            }
        }

        [Fact]
        public void DataToolsLinkWithSqlButNoConnectionOrFieldsIsNotUseful()
        {
            using (DataTools tools = new DataTools(new Document()))
            {
                tools.BeginChanges(false);
                int idx = tools.NewLink("Parts");
                tools.SetSqlString(idx, "SELECT * FROM parts");

                // SQL alone is not enough: a link also needs a connection and fields to be useful.
                Assert.False(tools.hasNoSQL(idx));
                Assert.True(tools.hasNoFields(idx));
                Assert.True(tools.hasNoConnection(idx));
                Assert.False(tools.IsUseful(idx));
            }
        }

        [Fact]
        public void ViewpointWorldRollAndTiltAreKeptApart()
        {
            Document doc = new Document();
            Viewpoint view = new Viewpoint();

            Viewpoints.SetWorldRollAngle(0.25, view, doc);
            // Set after the roll on the same viewpoint, so the checks show tilt does not overwrite
            // roll.
            Viewpoints.SetWorldTiltAngle(0.5, view, doc);

            Assert.Equal(0.25, Viewpoints.GetWorldRollAngle(view, doc));
            Assert.Equal(0.5, Viewpoints.GetWorldTiltAngle(view, doc));
        }

        [Fact]
        public void SelectionTreeKeepsTheSelectionItIsGiven()
        {
            ModelItemCollection items = new ModelItemCollection();
            items.Add(ModelItem.InternalCustomCreator(Marshal.AllocHGlobal(8), null));
            items.Add(ModelItem.InternalCustomCreator(Marshal.AllocHGlobal(8), null));
            SelectionInfo given = SelectionInfo.FromSelection(new Selection(items));

            using (SelectionTreeManager manager = new SelectionTreeManager(new Document()))
            {
                manager.SetSelectionState(given);

                Assert.Equal(given, manager.GetSelectionState());
            }
        }
    }
}
