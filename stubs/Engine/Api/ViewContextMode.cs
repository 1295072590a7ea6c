// Engine stand-in: the clash display's view context mode (Api.Interop), values as the callers name them.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum ViewContextMode { WithinCurrentFile, AsSeenInAll, FilesAtHome }
}
