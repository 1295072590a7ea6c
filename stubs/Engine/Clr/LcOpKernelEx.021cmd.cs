// Engine stand-in: the kernel's gizmo tool (PelvoTor.clr.LcOpKernelEx, partial); one per kernel.
namespace PelvoTor.clr
{
    public partial class LcOpKernelEx
    {
        public LcOpGizmoTool GetGizmoTool()
        {
            LcOpGizmoTool tool = KernelSide.Of(this).GizmoTool;
            tool.Kernel = this;
            return tool;
        }

        public LcOpGizmoTool EditGizmoTool()
        {
            return GetGizmoTool();
        }
    }
}
