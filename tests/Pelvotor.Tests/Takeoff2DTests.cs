// Quantification (013), the 2D takeoff: a measurement taken on a sheet (a polygon markup) gives its
// quantities, which saving the markup writes to the takeoff database as an object of an item.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Xunit;

namespace Pelvotor.Tests
{
    public class Takeoff2DTests
    {
        [Fact]
        public void AnAreaTakenOnASheetIsWrittenToTheTakeoffDatabase()
        {
            DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
            long item = -1;
            DatabaseUtilities.DBExecute(connection =>
            {
                item = TakeoffUtilities.CreateTakeoffItem(connection, "9", "Slab", null);
                return EndTransactionType.Commit;
            });
            var markup = new TakeoffPolygonMarkup(-1);
            markup.AddPoint(new Point2D(0, 0));
            markup.AddPoint(new Point2D(4, 0));
            markup.AddPoint(new Point2D(4, 3));
            markup.AddPoint(new Point2D(0, 3));

            Takeoff2DMarkup.Save(markup, item);

            TakeoffVariableCollection variables = takeoff.Objects.SelectVariables(markup.ObjectId);
            Assert.Equal(12.0, variables.GetItem(variables.Find("Area")).Value.ToAnyDouble(), 6);
            Assert.Equal(14.0, variables.GetItem(variables.Find("Perimeter")).Value.ToAnyDouble(), 6);
        }

        [Fact]
        public void ALineTakenOnASheetGivesItsLength()
        {
            var polyline = new TakeoffPolylineMarkup(-1);
            foreach (var p in new[] { new Point2D(0, 0), new Point2D(3, 0), new Point2D(3, 4) })
                polyline.AddPoint(p);
            TakeoffVariableCollection variables = Application.MainDocument.GetTakeoff().Objects.CreateDefaultInputVariables();

            polyline.FillTakeoffVariableCollection(variables, true);

            Assert.Equal(7.0, variables.GetItem(variables.Find("Length")).Value.ToAnyDouble(), 6);
        }

        [Fact]
        public void ABackoutIsTakenOutOfThePolygonsAreaButNotItsPerimeter()
        {
            var polygon = new TakeoffPolygonMarkup(-1);
            foreach (var p in new[] { new Point2D(0, 0), new Point2D(4, 0), new Point2D(4, 3), new Point2D(0, 3) })
                polygon.AddPoint(p);
            var backout = new TakeoffPolygonBackoutMarkup(-1);
            foreach (var p in new[] { new Point2D(1, 1), new Point2D(2, 1), new Point2D(2, 2), new Point2D(1, 2) })
                backout.AddPoint(p);
            polygon.AddBackout(backout);
            TakeoffVariableCollection variables = Application.MainDocument.GetTakeoff().Objects.CreateDefaultInputVariables();

            polygon.FillTakeoffVariableCollection(variables, true);

            Assert.Equal(11.0, variables.GetItem(variables.Find("Area")).Value.ToAnyDouble(), 6);
            Assert.Equal(14.0, variables.GetItem(variables.Find("Perimeter")).Value.ToAnyDouble(), 6);
        }
    }
}
