// Engine stand-in: the kernel's measure and redline tools (PelvoTor.clr.LcOpKernelTool, partial); one
// each per kernel.
namespace PelvoTor.clr
{
    public partial class LcOpKernelTool
    {
        private sealed class ToolSide
        {
            public LcOpMeasureTool MeasureTool;
            public LcOpRedlineTool RedlineTool;
        }

        public unsafe LcOpMeasureTool GetMeasureTool()
        {
            ToolSide side = SideState<ToolSide>.Of(Handle.ToPointer());
            return side.MeasureTool ?? (side.MeasureTool = new LcOpMeasureTool(this));
        }

        public unsafe LcOpRedlineTool EditRedlineTool()
        {
            ToolSide side = SideState<ToolSide>.Of(Handle.ToPointer());
            return side.RedlineTool ?? (side.RedlineTool = new LcOpRedlineTool());
        }
    }
}
