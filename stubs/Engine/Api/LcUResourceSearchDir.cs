// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUResourceSearchDir, which of the engine's data
// folders a file was found in (the system's folder holds the files the program ships).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUResourceSearchDir
    {
        lcSearchDirSystem = 1
    }
}
