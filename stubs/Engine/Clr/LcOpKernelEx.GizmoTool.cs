// Engine stand-in: the kernel's gizmo tool (PelvoTor.clr.LcOpKernelEx, partial), one per kernel, and the
// current saved view set from a host API saved item.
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

namespace PelvoTor.clr
{
    public partial class LcOpKernelEx
    {
        /// <summary>Makes a saved viewpoint the current view (the host API's saved item form).</summary>
        public void SetCurrentSavedView(Autodesk.Pelvotor.Api.SavedItem view)
        {
            new LcOpCurrentSavedView(this).Set(view);
        }
    }
}
