// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTlSimulationHelperViewType, which dates a TimeLiner
// simulation plays.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcTlSimulationHelperViewType
    {
        lcTlSimulationHelperViewTypeActual,
        lcTlSimulationHelperViewTypeActualPlanned,
        lcTlSimulationHelperViewTypePlanned,
        lcTlSimulationHelperViewTypeSchedule,
    }
}
