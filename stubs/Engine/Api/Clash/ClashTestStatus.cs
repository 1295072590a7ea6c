// Engine stand-in: host API clash test status (Api.Clash).
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ClashTestStatus { New, Ok, Old, Partial, Manual }
}
