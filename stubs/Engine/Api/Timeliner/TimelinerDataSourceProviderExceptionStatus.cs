// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceProviderExceptionStatus, why a data
// source provider's import failed.
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public enum TimelinerDataSourceProviderExceptionStatus
    {
        Error,
        ErrorNotSupported,
        ErrorExceptionThrown,
        ErrorUserCancelled,
        FileReadOrDecompress,
    }
}
