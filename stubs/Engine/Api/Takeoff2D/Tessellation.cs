// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Tessellation, the engine's polygon tessellator: contours given
// in the winding the Positive rule fills (outer counter-clockwise, holes clockwise) come back as their edge loops
// and as triangles (each hole is bridged into the outer contour that holds it, which is then ear-clipped).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class Tessellation
    {
        private readonly List<List<Point3D>> m_contours = new List<List<Point3D>>();
        private List<Point3D> m_current;
        private TessellationResult m_result = new TessellationResult();

        public void BeginPolygon(TessellationWindingRule rule, bool boundaryOnly)
        {
            m_contours.Clear();
            m_result = new TessellationResult();
        }

        public void BeginContour(Point3DList points)
        {
            m_current = new List<Point3D>();
            for (int i = 0; i < points.Size(); i++)
                m_current.Add(points.ItemAt(i));
        }

        public void EndContour()
        {
            if (m_current != null && m_current.Count > 2)
                m_contours.Add(m_current);
            m_current = null;
        }

        public void EndPolygon()
        {
            foreach (List<Point3D> contour in m_contours)
                m_result.AddEdgeLoop(contour);
            List<List<Point3D>> outers = m_contours.Where(c => SignedArea(c) > 0).ToList();
            List<List<Point3D>> holes = m_contours.Where(c => SignedArea(c) < 0).ToList();
            foreach (List<Point3D> outer in outers)
            {
                List<Point3D> polygon = new List<Point3D>(outer);
                foreach (List<Point3D> hole in holes.Where(h => Contains(outer, h[0])).OrderByDescending(h => h.Max(p => p.X)))
                    polygon = Bridge(polygon, hole);
                EarClip(polygon);
            }
        }

        public TessellationResult GetResult()
        {
            return m_result;
        }

        private static double Cross(Point3D o, Point3D a, Point3D b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        private static double SignedArea(List<Point3D> c)
        {
            double twice = 0.0;
            for (int i = 0; i < c.Count; i++)
                twice += c[i].X * c[(i + 1) % c.Count].Y - c[(i + 1) % c.Count].X * c[i].Y;
            return twice * 0.5;
        }

        private static bool Contains(List<Point3D> c, Point3D p)
        {
            bool inside = false;
            for (int i = 0, j = c.Count - 1; i < c.Count; j = i++)
                if ((c[i].Y > p.Y) != (c[j].Y > p.Y) && p.X < (c[j].X - c[i].X) * (p.Y - c[i].Y) / (c[j].Y - c[i].Y) + c[i].X)
                    inside = !inside;
            return inside;
        }

        private static bool Crosses(Point3D a, Point3D b, Point3D c, Point3D d)
        {
            double d1 = Cross(a, b, c), d2 = Cross(a, b, d), d3 = Cross(c, d, a), d4 = Cross(c, d, b);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        // Joins the hole to the polygon by a cut from the hole's rightmost vertex to the nearest polygon vertex
        // the cut reaches without crossing an edge.
        private static List<Point3D> Bridge(List<Point3D> polygon, List<Point3D> hole)
        {
            int h = 0;
            for (int i = 1; i < hole.Count; i++)
                if (hole[i].X > hole[h].X)
                    h = i;
            int best = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < polygon.Count; i++)
            {
                double distance = Math.Pow(polygon[i].X - hole[h].X, 2) + Math.Pow(polygon[i].Y - hole[h].Y, 2);
                if (distance >= bestDistance)
                    continue;
                bool clear = true;
                for (int e = 0; e < polygon.Count && clear; e++)
                    clear = !Crosses(polygon[i], hole[h], polygon[e], polygon[(e + 1) % polygon.Count]);
                for (int e = 0; e < hole.Count && clear; e++)
                    clear = !Crosses(polygon[i], hole[h], hole[e], hole[(e + 1) % hole.Count]);
                if (clear)
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            if (best < 0)
                return polygon;
            var merged = new List<Point3D>(polygon.Take(best + 1));
            for (int k = 0; k <= hole.Count; k++)
                merged.Add(hole[(h + k) % hole.Count]);
            merged.AddRange(polygon.Skip(best));
            return merged;
        }

        private void EarClip(List<Point3D> polygon)
        {
            var remaining = new List<Point3D>(polygon);
            int guard = remaining.Count * remaining.Count;
            int i = 0;
            while (remaining.Count > 3 && guard-- > 0)
            {
                int n = remaining.Count;
                Point3D a = remaining[(i + n - 1) % n], b = remaining[i % n], c = remaining[(i + 1) % n];
                bool ear = Cross(a, b, c) > 0;
                for (int k = 0; k < n && ear; k++)
                {
                    Point3D p = remaining[k];
                    if (SamePlace(p, a) || SamePlace(p, b) || SamePlace(p, c))
                        continue;
                    ear = !(Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0);
                }
                if (ear)
                {
                    m_result.AddTriangle(a, b, c);
                    remaining.RemoveAt(i % n);
                }
                else
                {
                    i++;
                }
                i %= remaining.Count;
            }
            if (remaining.Count == 3)
                m_result.AddTriangle(remaining[0], remaining[1], remaining[2]);
        }

        private static bool SamePlace(Point3D p, Point3D q)
        {
            return p.X == q.X && p.Y == q.Y;
        }
    }
}
