// Engine stand-in: Autodesk.Pelvotor.Api.FileResolutionResponse, the answers to a reference that
// cannot be found.
namespace Autodesk.Pelvotor.Api
{
    public enum FileResolutionResponse
    {
        Ok,
        Ignore,
        IgnoreAll,
        Cancel,
    }
}
