// Engine stand-in: host API SimulationType (Api.Clash), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum SimulationType { None, Timeliner, Animator }
}
