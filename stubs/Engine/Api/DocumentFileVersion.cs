// Engine stand-in: Autodesk.Pelvotor.Api.DocumentFileVersion, the file format version a document is saved in.
namespace Autodesk.Pelvotor.Api
{
    public enum DocumentFileVersion
    {
        LatestVersion,
    }
}
