namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    /// <summary>
    /// The kind of a 2D markup, stored as an integer in the markup table's type column and handed to
    /// Takeoff2DMarkup.CreateMarkup when a sheet's markups are read back. The callers name each kind
    /// under several spellings; each spelling below is the same stored value as the kind it names.
    /// </summary>
    public enum MarkupType
    {
        Unknown = 0,

        /// <summary>A single straight line.</summary>
        Line = 1,
        eLine = Line,
        LinearDistance = Line,

        /// <summary>An open polyline.</summary>
        PolyLine = 2,
        Polyline = PolyLine,
        ePolyline = PolyLine,
        Linear = PolyLine,

        /// <summary>A rectangle drawn as a closed polyline.</summary>
        Rectangle = 3,
        eRectPolyline = Rectangle,
        Perimeter = Rectangle,

        /// <summary>A polygon (area).</summary>
        Polygon = 4,
        ePolygon = Polygon,
        POLYGON = Polygon,
        PolyArea = Polygon,
        Area = Polygon,

        /// <summary>A backout cut out of a polygon.</summary>
        PolygonBackout = 5,
        eBackout = PolygonBackout,
        BACKOUT = PolygonBackout,
        CountArea = PolygonBackout,

        /// <summary>A count marker.</summary>
        Count = 6,
        CountMarker = Count,

        Measure = 7,
        Text = 8,
        Cloud = 9,
        Vertex = 10,
        GROUP = 11
    }
}
