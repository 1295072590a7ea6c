// Engine stand-in: host API clash result status (Api.Clash).
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ClashResultStatus { New, Active, Reviewed, Approved, Resolved }
}
