/*
 * Draws a polyline measurement with a small cross at each stored point and computes its length.
 * Draw renders the perimeter and then the crosses, and while the markup is being created the
 * perimeter also includes a segment from the last point to CursorPos. CalculateLength works in
 * model space and does not depend on drawing.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class MeasureMarkup : Takeoff2DMarkup
  {
    public MeasureMarkup(long id)
      : base(id)
    {
      // New measurements start as polylines with no cursor, so DrawPerimeter skips the cursor
      // segment until a cursor position is set.
      Type = MarkupType.ePolyline;

      CursorPos = null;
    }

    public override void Draw(ITakeoffGraphics graphics, bool editing, bool previewing)
    {
      DrawPerimeter(graphics, editing, previewing);
      DrawCross(graphics);
    }

    public override void SetType(MarkupType type)
    {
      Type = type;
    }

    protected override void DrawPerimeter(ITakeoffGraphics graphics, bool creating, bool previewing)
    {
      int pointCount = PointList.Count;

      // Line
      if (pointCount > 0 && CursorPos != null && creating)
      {
        // The cursor segment needs at least one stored point, a cursor and the creating flag, and
        // it is drawn with LineWidth(1) rather than the WorldLineWidth used for the stored
        // polyline.
        graphics.LineWidth(1);
        graphics.Color(Takeoff2DDrawOptions.instance.LineColor);
        graphics.LineStipple(0, ushort.MaxValue);
        graphics.Line(PointList[pointCount - 1], CursorPos);
      }

      // Measure
      if (pointCount > 1)
      {
        graphics.WorldLineWidth(GetLineThickness(PointList));
        graphics.Color(Takeoff2DDrawOptions.instance.LineColor);
        graphics.LineStipple(0, ushort.MaxValue);
        graphics.Polyline(PointList);
      }
    }

    private void DrawCross(ITakeoffGraphics graphics)
    {
      graphics.WorldLineWidth(GetLineThickness(PointList));
      graphics.Color(Takeoff2DDrawOptions.instance.LineColor);
      graphics.LineStipple(0, ushort.MaxValue);

      var pixel_size = TakeoffGraphics.GetPixelSize(graphics.View);

      // Each arm reaches 5 pixel sizes on either side of the point: with a pixel size of 0.02 it
      // extends 0.1 each way, so the cross is 0.2 across.
      var ext_size = 5 * pixel_size;

      foreach (var pt in PointList)
      {
        graphics.Line(new Point2D(pt.X - ext_size, pt.Y),
          new Point2D(pt.X + ext_size, pt.Y));
        graphics.Line(new Point2D(pt.X, pt.Y - ext_size),
          new Point2D(pt.X, pt.Y + ext_size));
      }
    }

    public double CalculateLength()
    {
      double ret = 0;
      IReadOnlyList<Point2D> markupPoints = null;
      // If conversion to model space fails, the length is 0, and zero or one point also gives 0
      // because no pair is summed.
      if (!(this.ConvertPointsToModelSpace(PointList, out markupPoints)))
      {
        return ret;
      }
      Point2D prev = null;
      foreach (var point in markupPoints)
      {
        if (prev == null)
        {
          prev = point;
        }
        else
        {
          // Only consecutive distances are summed, with no closing segment: (0,0), (3,0), (3,4)
          // gives 3 + 4 = 7.
          ret += point.DistanceTo(prev);
          prev = point;
        }
      }
      return ret;
    }
  }
}
