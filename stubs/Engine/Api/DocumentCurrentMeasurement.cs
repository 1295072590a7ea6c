// Host API stand-in: Autodesk.Pelvotor.Api.DocumentParts.DocumentCurrentMeasurement, the measurement under
// way in the document: the measure tool in use, the points picked so far (first and end, and the
// difference between them) and the result (a distance, or the angle tool's angle). It reads the kernel's measure tool; nothing is drawn here,
// so points are picked only through the tool (LcOpMeasureTool.PickPoint).
using PelvoTor.clr;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public class DocumentCurrentMeasurement
    {
        private readonly Document m_document;

        internal DocumentCurrentMeasurement(Document document)
        {
            m_document = document;
        }

        private LcOpMeasureTool MeasureTool { get { return m_document.State.GetMeasureTool(); } }

        public Tool Tool { get { return MeasureTool.ApiTool; } }

        public bool HasFirstPoint { get { return MeasureTool.FirstPoint != null; } }
        public bool HasEndPoint { get { return MeasureTool.EndPoint != null; } }
        public bool HasDifference { get { return HasFirstPoint && HasEndPoint; } }

        public Point3D FirstPoint { get { return MeasureTool.FirstPoint; } }
        public Point3D EndPoint { get { return MeasureTool.EndPoint; } }
        public Vector3D Difference { get { return HasDifference ? EndPoint - FirstPoint : null; } }

        /// <summary>The angle at the corner picked between the two points (radians), else the distance between them.</summary>
        public bool HasMeasurement { get { return HasDifference; } }
        public MeasurementType MeasurementType
        {
            get { return !HasMeasurement ? MeasurementType.None : MeasureTool.CornerPoint != null ? MeasurementType.Angle : MeasurementType.Distance; }
        }

        public double MeasurementValue
        {
            get
            {
                if (!HasMeasurement)
                    return 0;
                Point3D corner = MeasureTool.CornerPoint;
                if (corner == null)
                    return Difference.Length;
                Vector3D a = FirstPoint - corner, b = EndPoint - corner;
                return System.Math.Acos(System.Math.Max(-1, System.Math.Min(1, a.Dot(b) / (a.Length * b.Length))));
            }
        }
    }
}
