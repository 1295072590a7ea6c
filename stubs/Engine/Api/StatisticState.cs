// Engine stand-in: Autodesk.Pelvotor.Api.Interop.StatisticState, how a performance statistic stands
// (Missing when the engine has no value; then three states, as the status bar's icons have).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum StatisticState
    {
        Missing,
        Good,
        Fair,
        Poor,
    }
}
