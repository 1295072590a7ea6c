// Engine stand-in: Autodesk.Pelvotor.Api.Point2DList, a list of points handed to Graphics.Polyline2D.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class Point2DList
    {
        private readonly List<Point2D> m_points = new List<Point2D>();

        public void Add(Point2D point)
        {
            m_points.Add(point);
        }
    }
}
