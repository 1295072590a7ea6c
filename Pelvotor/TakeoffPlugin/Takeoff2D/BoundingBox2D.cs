/*
 * Keeps an axis-aligned 2D rectangle as a minimum and a maximum corner. The box grows one point at
 * a time and can be asked about containment, nesting and overlap. The constructors store clones of
 * the points they are given.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Color = Autodesk.Pelvotor.Api.Color;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    public class BoundingBox2D {
        public Point2D MinPoint { get; private set; }
        public Point2D MaxPoint { get; private set; }

        /// <summary>
        /// A box made from one point has zero size until Add widens it.
        /// </summary>
        public BoundingBox2D(Point2D pt) {
            this.MinPoint = pt.Clone();
            this.MaxPoint = pt.Clone();
        }

        public BoundingBox2D(Point2D minPt, Point2D maxPt) {
            this.MinPoint = minPt.Clone();
            this.MaxPoint = maxPt.Clone();
        }

        public BoundingBox2D(BoundingBox2D box) {
            this.MinPoint = box.MinPoint.Clone();
            this.MaxPoint = box.MaxPoint.Clone();          
        }
        public Boolean IsEmpty
        {
            get
            {
                // Empty means both corners sit at the origin, so a box built from the point (0,0)
                // alone also counts as empty.
                return this.MinPoint == Point2D.Origin && this.MaxPoint == Point2D.Origin;
            }
        }

        public Point2D MidPoint
        {
            get
            {
                return (this.MinPoint.Add(this.MaxPoint)).Multiply(0.5);
            }
        }

        public Point2D Size
        {
            get
            {
                return (this.MaxPoint.Subtract(this.MinPoint)).ToPoint2D();
            }
        }

        /// <summary>
        /// Each axis is widened on its own. Starting from (1,1)-(1,1), adding (3,0) gives min (1,0)
        /// and max (3,1).
        /// </summary>
        public void Add(Point2D pt) {
            if (pt.X < this.MinPoint.X) {
                this.MinPoint = new Point2D(pt.X, this.MinPoint.Y);
            }
            if (pt.X > this.MaxPoint.X) {
                this.MaxPoint = new Point2D(pt.X, this.MaxPoint.Y);
            }

            if (pt.Y < this.MinPoint.Y) {
                this.MinPoint = new Point2D(this.MinPoint.X, pt.Y);
            }
            if (pt.Y > this.MaxPoint.Y) {
                this.MaxPoint = new Point2D(this.MaxPoint.X, pt.Y);
            }
        }

        public void Move(double deltaX, double deltaY)
        {
            // An empty box stays at the origin instead of moving.
            if (this.IsEmpty)
               return;
            this.MinPoint = this.MinPoint.Add(deltaX, deltaY);
            this.MaxPoint = this.MaxPoint.Add(deltaX, deltaY);
        }

        public bool Contains(Point2D pt, double tolerance = 1.0E-06)
        {
            // Bounds are inclusive and widened by the tolerance, so a point less than 1e-6 outside
            // an edge still counts as inside.
            if (pt.X >= this.MinPoint.X - tolerance && pt.X <= this.MaxPoint.X + tolerance && (pt.Y >= this.MinPoint.Y - tolerance && pt.Y <= this.MaxPoint.Y + tolerance))
                return true;
            return false;
        }

        public void Zoom(double dist)
        {
            this.MinPoint = this.MinPoint.Subtract(dist);
            this.MaxPoint = this.MaxPoint.Add(dist);
        }

        public bool Within(BoundingBox2D box)
        {
            // Checking only the two corners is enough to test nesting, because both boxes are
            // axis-aligned.
            return box.Contains(this.MinPoint, 1.0E-06) && box.Contains(this.MaxPoint, 1.0E-06);
        }

        public bool Insersect(BoundingBox2D box) {
            Point2D size0 = this.Size;
            Point2D size1 = box.Size;
            Point2D midPoint = box.MidPoint;
            // The boxes overlap when, on each axis, twice the distance between centres is less
            // than the sum of the sizes. The comparison is strict, so boxes that only touch do not
            // intersect: (0,0)-(2,2) and (2,0)-(4,2) give 4 < 4 on X, which is false.
            return Math.Abs(this.MidPoint.X - midPoint.X) * 2.0 < size0.X + size1.X && Math.Abs(this.MidPoint.Y - midPoint.Y) * 2.0 < size0.Y + size1.Y;
        }
    }
}
