// Engine stand-in: PelvoTor.clr.LcOpMeasureTool, the kernel's measure tool (no file holds it): whether
// it is the active tool, and the direction its measurements are locked along; Reset clears the
// measurement under way (and the lock).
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

        public void Reset() { m_lock_mode = MeasureAlong.eNULL; }
    }
}
