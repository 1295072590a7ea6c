// Quantification (013), 2D takeoff: an area drawn with the polygon tool on a 2D sheet of the stand-in
// document becomes a markup and an object row of the current item, through the tool handle, its command and
// the markup manager (the tool plug-in behind them is licence-guarded).
using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Xunit;

namespace Pelvotor.Tests
{
    public class Takeoff2DTests
    {
        private static object Sql(string sql)
        {
            using (PelvotorCommand cmd = Application.MainDocument.GetTakeoff().Database.Value.CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void PolygonDrawnOnASheetIsSavedAsAMarkupAndAnObjectWithItsArea()
        {
            Document doc = Application.MainDocument;
            var plan = new Model("plan.dwf", new ModelItem("plan"));
            var ui = TakeoffPanelBaseVM.TakeoffUIInstance.Instance;
            bool setUp = doc.GetTakeoff().GetHasSetUp();
            try
            {
                doc.GetTakeoff().SetHasSetUp(true);
                Sql("INSERT INTO TK_Items (Name, Color, Transparency) VALUES ('Slab', 255, 0.5)");
                long item = (long)Sql("SELECT MAX(ID) FROM TK_Items");
                TakeoffSelection selection = doc.GetTakeoff().CurrentSelection;
                foreach (TakeoffTableSelection rows in new[] { selection.ItemGroups, selection.Items, selection.Steps, selection.StepResources })
                    rows.Clear();
                selection.Items.Add(item);
                doc.Models.Add(plan);
                ui.RegisterDatabaseChangedEvent();
                Assert.True(doc.TrySetActiveSheet(doc.DocumentInfo.Children.Cast<SheetInfo>().Single(s => s.Model == plan).Id));

                // Four clicks of the view (800 x 600) and a right-click that finishes the area (one timer tick later):
                // a rectangle half the view wide and high, 0.25 in the stand-in camera space (the view as a unit square).
                var tool = new PolygonToolHandle(MarkupToolMode.Polygon);
                foreach (var p in new[] { new[] { 0, 0 }, new[] { 400, 0 }, new[] { 400, 300 }, new[] { 0, 300 } })
                    Assert.True(tool.MouseDown(doc.ActiveView, KeyModifiers.None, (ushort)MouseButtons.Left, p[0], p[1], 0));
                Assert.True(tool.MouseDown(doc.ActiveView, KeyModifiers.None, (ushort)MouseButtons.Right, 0, 300, 0));
                for (int i = 0; i < 100 && tool.HasOngoingCommand; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }

                Takeoff2DMarkup markup = ui.MarkupManager.MarkupCollection.Single();
                Assert.Equal(MarkupType.Polygon, markup.Type);
                Assert.Equal(item, Sql("SELECT Parent FROM TK_Object WHERE ID = " + markup.ObjectId));
                Assert.Equal(0.25, Convert.ToDouble(Sql("SELECT Area FROM TK_Object WHERE ID = " + markup.ObjectId)), 9);
            }
            finally
            {
                ui.UnRegisterDatabaseChangedEvent();
                ui.MarkupManager.Clear();
                doc.Models.Remove(plan);
                doc.GetTakeoff().CurrentSelection.Items.Clear();
                doc.GetTakeoff().SetHasSetUp(setUp);
                foreach (string table in new[] { "TK_Markups", "TK_Object", "TK_Items", "TK_SheetIds" })
                    Sql("DELETE FROM " + table);
            }
        }

        // The eraser with no markup selected: a press on empty space of a sheet, a drag that makes a box, and the
        // release erase nothing.
        [Fact]
        public void EraserBoxWithNoMarkupSelectedErasesNothing()
        {
            Document doc = Application.MainDocument;
            var plan = new Model("plan.dwf", new ModelItem("plan"));
            try
            {
                doc.Models.Add(plan);
                Assert.True(doc.TrySetActiveSheet(doc.DocumentInfo.Children.Cast<SheetInfo>().Single(s => s.Model == plan).Id));
                TakeoffPanelBaseVM.TakeoffUIInstance.Instance.MarkupManager.ClearSelection();
                var eraser = new EraseTooHandle(MarkupToolMode.Erase);

                Assert.True(eraser.MouseDown(doc.ActiveView, KeyModifiers.None, (ushort)MouseButtons.Left, 100, 100, 0));
                Assert.True(eraser.MouseDrag(doc.ActiveView, KeyModifiers.None, 400, 300, 0));
                Assert.True(eraser.MouseUp(doc.ActiveView, KeyModifiers.None, (ushort)MouseButtons.Left, 400, 300, 0));
            }
            finally
            {
                doc.Models.Remove(plan);
            }
        }

        // The scale pane (licence-guarded) lists what the measure tool measures: two clicks of the view, a measurement
        // half the view (a unit square in the stand-in camera space) long; its delete item takes the selected one.
        [Fact]
        public void ScalePaneListsTheMeasureToolsMeasurements()
        {
            Document doc = Application.MainDocument;
            var plan = new Model("plan.dwf", new ModelItem("plan"));
            CustomizeScaleVM scale = CustomizeScaleVM.Instance;
            try
            {
                doc.Models.Add(plan);
                Assert.True(doc.TrySetActiveSheet(doc.DocumentInfo.Children.Cast<SheetInfo>().Single(s => s.Model == plan).Id));
                var tool = new MeasureToolHandle(MarkupToolMode.Measure);
                foreach (int x in new[] { 0, 400 })
                    Assert.True(tool.MouseDown(doc.ActiveView, KeyModifiers.None, (ushort)MouseButtons.Left, x, 0, 0));

                Assert.Equal(0.5, scale.Measurements.Single().Length, 9);
                scale.SelectedMeasurement = scale.Measurements.Single();
                scale.DeleteMeasurement.Execute(null);
                Assert.Empty(scale.Measurements);
            }
            finally
            {
                scale.Measurements.Clear();
                doc.Models.Remove(plan);
            }
        }
    }
}
