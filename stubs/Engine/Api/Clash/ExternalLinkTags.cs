// Engine stand-in: host API tags of an external link (Api.Clash ExternalLinkTags).
namespace Autodesk.Pelvotor.Api.Clash
{
    public enum ExternalLinkTags { None, Alert }
}
