// Engine stand-in: the engine's model compare (Roamer.Interop CompareTool.PerformCompare and its
// CompareStatus), which 010's compare tool dialog runs. There is no model compare here (no geometry,
// no engine): nothing is compared, and the dialog says there is nothing to be done.
namespace Autodesk.Pelvotor.Roamer.Interop
{
    public enum CompareStatus
    {
        OK,
        Failed,
        Canceled,
        Na,
    }

    public partial class CompareTool
    {
        public static CompareStatus PerformCompare(Autodesk.Pelvotor.Api.Document document, CompareToolSelections selections)
        {
            return CompareStatus.Na;
        }
    }
}
