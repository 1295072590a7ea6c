// Engine stand-in: host API clash test type (Api.Clash).
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ClashTestType { Hard, HardConservative, Clearance, DuplicatesSelf, DuplicatesCollection }
}
