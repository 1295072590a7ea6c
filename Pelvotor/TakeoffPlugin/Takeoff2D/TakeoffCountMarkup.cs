/*
 * Draws and hit-tests a count markup as a dot centred on its first point, with sizes taken from
 * the shared Takeoff2DDrawOptions instance. Draw paints the dot, DrawArea reuses it, and the
 * bounding box and hit test are both built around that same point. Rectangle setup, vertex
 * background drawing and variable filling do nothing here.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    public class TakeoffCountMarkup : Takeoff2DMarkup
    {
        public TakeoffCountMarkup(long id) : base(id)
        {
            Type = MarkupType.Count;
        }

        public override void Draw(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
            if (!this.Visible) return;

            var count = this.PointListSize;
            graphics.LineWidth(1);

            // A selected markup gets only the solid outer disc. An unselected one also gets a 36%
            // opaque white disc on top, which leaves a ring of the markup colour wherever the
            // inner size is smaller than the outer.
            if (Selected)
            {
                graphics.Color(this.NWColor, 1.0);
                graphics.Circle(this.GetPoint(0), Takeoff2DDrawOptions.instance.CountExternalDrawingSize, true);
            }
            else
            {
                graphics.Color(this.NWColor, 1.0);
                graphics.Circle(this.GetPoint(0), Takeoff2DDrawOptions.instance.CountExternalDrawingSize, true);

                graphics.Color(Autodesk.Pelvotor.Api.Color.White, 0.36);
                graphics.Circle(this.GetPoint(0), Takeoff2DDrawOptions.instance.CountInnerDrawingSize, true);
            }
        }

        protected override bool DrawArea(ITakeoffGraphics graphics, bool previewing)
        {
            // Always draws in non-editing mode and reports success.
            this.Draw(graphics, false, previewing);

            return true;
        }

        public override BoundingBox2D GetBoundingBox()
        {
            var vBox = new BoundingBox2D(this.GetPoint(0));

            // With the point at (10,10) and a delta of 4, the box spans (6,6) to (14,14).
            var delta = Takeoff2DDrawOptions.instance.CirclePixelSize;
            var p = this.GetPoint(0);

            vBox.Add(new Point2D(p.X - delta, p.Y - delta));
            vBox.Add(new Point2D(p.X + delta, p.Y + delta));

            return vBox;
        }

        public override void DrawVerticesBackground(ITakeoffGraphics graphics, bool editing)
        {
        }

        public override bool FillTakeoffVariableCollection(TakeoffVariableCollection collection, bool create)
        {
            // Returns false and adds no variables.
            return false;
        }

        public override void SetRectInitialPoint(Point2D point)
        {
        }

        public override void SetRectEndPoint(Point2D point)
        {
        }

        public override HitTestResult HitTest(Point2D point, HitType type)
        {
            // An empty point list returns null before PointList[0] is read.
            if (this.PointListSize == 0) return null;

            if (!Visible) return null;

            if (type.HasFlag(HitType.Face))
            {
                var hitDistance = Takeoff2DDrawOptions.instance.CountExternalDrawingSize;

                var distance = Takeoff2DAlg.SquareDistance(this.PointList[0], point);
                // Squared distances avoid a square root. With a size of 5, a click 3,4 away gives
                // 25, which is not below 25, so it misses.
                if (distance < (hitDistance * hitDistance))
                    return new HitTestResult()
                    {
                        Markup = this,
                        Position = point,
                        Type = HitType.Face,
                        Index = 0
                    };
            }

            return null;
        }
    }
}
