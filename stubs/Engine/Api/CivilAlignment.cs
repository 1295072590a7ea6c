// Host API stand-in: Autodesk.Pelvotor.Api.CivilAlignment, a road or rail centreline from a civil model: a
// polyline with stations (chainage) along it. A station is the distance along it plus the start station;
// a point at a distance lies on the polyline, and its direction is the direction of that segment.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class CivilAlignment
    {
        private readonly List<Point3D> m_points;

        public CivilAlignment(string name, double startStation, IEnumerable<Point3D> points)
        {
            Name = name;
            StartStation = startStation;
            m_points = new List<Point3D>(points);
        }

        public string Name { get; private set; }

        public double StartStation { get; private set; }

        public double Length
        {
            get
            {
                double length = 0;
                for (int i = 1; i < m_points.Count; i++)
                    length += m_points[i].DistanceTo(m_points[i - 1]);
                return length;
            }
        }

        public double EndStation { get { return StartStation + Length; } }

        public double GetDistanceForStation(double station)
        {
            return station - StartStation;
        }

        /// <summary>The point at a distance along the centreline and the direction there; false beyond its ends.</summary>
        public bool GetPointForDistance(double distance, out Point3D point, out UnitVector3D direction)
        {
            point = null;
            direction = null;
            if (m_points.Count < 2 || distance < 0)
                return false;
            for (int i = 1; i < m_points.Count; i++)
            {
                Vector3D segment = m_points[i] - m_points[i - 1];
                double length = segment.Length;
                if (length == 0)
                    continue;
                if (distance <= length || i == m_points.Count - 1)
                {
                    if (distance > length)
                        return false;
                    direction = segment.Normalize();
                    point = m_points[i - 1] + direction * distance;
                    return true;
                }
                distance -= length;
            }
            return false;
        }
    }
}
