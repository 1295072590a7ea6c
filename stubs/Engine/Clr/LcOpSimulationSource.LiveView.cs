// Engine stand-in: the live view kinds of the simulation display (PelvoTor.clr.LcOpSimulationSource.LiveViewType,
// partial), as the Animator tests for the fragment view; a bit of the display that GetDisplay reports.
namespace PelvoTor.clr
{
    public partial class LcOpSimulationSource
    {
        [System.Flags]
        public enum LiveViewType
        {
            eFRAGS = 0x04
        }
    }
}
