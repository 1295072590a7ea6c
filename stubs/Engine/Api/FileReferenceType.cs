// Engine stand-in: Autodesk.Pelvotor.Api.FileReferenceType, what a file reference is: a model, content a
// file uses (e.g. a texture), or a reference that resolved to no file.
namespace Autodesk.Pelvotor.Api
{
    public enum FileReferenceType
    {
        Model,
        FileContent,
        Missing,
    }
}
