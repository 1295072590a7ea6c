// Engine stand-in: PelvoTor.clr.LcOpMeasureTool, the kernel's measure tool (no file holds it): whether
// it is the active tool, the direction its measurements are locked along, and the points picked for the
// measurement under way (PickPoint stands for a click in the view: the first point, then the end point,
// then a new measurement; the angle tool takes the corner of the angle between them). Reset clears the
// measurement (and the lock).
namespace PelvoTor.clr
{
    public class LcOpMeasureTool
    {
        public enum MeasureAlong
        {
            eNULL,
            eXAXIS,
            eYAXIS,
            eZAXIS,
            ePERPENDICULAR,
            eSURFACE,
        }

        private readonly LcOpKernelTool m_kernel;
        private MeasureAlong m_lock_mode = MeasureAlong.eNULL;

        internal LcOpMeasureTool(LcOpKernelTool kernel)
        {
            m_kernel = kernel;
        }

        /// <summary>True while one of the measure tools is the kernel's tool.</summary>
        public bool IsActive()
        {
            int tool = (int)m_kernel.GetTool();
            return tool >= (int)LcOpKernelTool.Tool.eTOOL_MEASURE_POINT_TO_POINT && tool <= (int)LcOpKernelTool.Tool.eTOOL_MEASURE_SINGLE_POINT;
        }

        public MeasureAlong GetLockMode() { return m_lock_mode; }

        public void SetLockMode(MeasureAlong mode) { m_lock_mode = mode; }

        public void Reset()
        {
            m_lock_mode = MeasureAlong.eNULL;
            FirstPoint = null;
            CornerPoint = null;
            EndPoint = null;
        }

        public Autodesk.Pelvotor.Api.Point3D FirstPoint { get; private set; }

        public Autodesk.Pelvotor.Api.Point3D EndPoint { get; private set; }

        /// <summary>The angle tool's second pick, where the angle is measured.</summary>
        public Autodesk.Pelvotor.Api.Point3D CornerPoint { get; private set; }

        public void PickPoint(Autodesk.Pelvotor.Api.Point3D point)
        {
            if (!IsActive())
                return;
            if (FirstPoint == null || EndPoint != null)
            {
                FirstPoint = point;
                CornerPoint = null;
                EndPoint = null;
            }
            else if (CornerPoint == null && m_kernel.GetTool() == LcOpKernelTool.Tool.eTOOL_MEASURE_ANGLE)
            {
                CornerPoint = point;
            }
            else
            {
                EndPoint = point;
            }
        }

        /// <summary>The kernel's measure tool as the host API names it (None when no measure tool is active).</summary>
        internal Autodesk.Pelvotor.Api.Tool ApiTool
        {
            get
            {
                switch (m_kernel.GetTool())
                {
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_POINT_TO_POINT: return Autodesk.Pelvotor.Api.Tool.MeasurePointToPoint;
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_POINT_TO_MANY_POINTS: return Autodesk.Pelvotor.Api.Tool.MeasurePointToManyPoints;
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_POINT_STRING: return Autodesk.Pelvotor.Api.Tool.MeasurePointString;
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_ACCUMULATIVE_POINTS: return Autodesk.Pelvotor.Api.Tool.MeasureAccumulatedPoint;
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_ANGLE: return Autodesk.Pelvotor.Api.Tool.MeasureAngle;
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_AREA: return Autodesk.Pelvotor.Api.Tool.MeasureArea;
                    case LcOpKernelTool.Tool.eTOOL_MEASURE_SINGLE_POINT: return Autodesk.Pelvotor.Api.Tool.MeasureSinglePoint;
                    default: return Autodesk.Pelvotor.Api.Tool.None;
                }
            }
        }
    }
}
