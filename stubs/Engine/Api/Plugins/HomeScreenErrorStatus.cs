// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.HomeScreenErrorStatus. The home screen maps the web
// view's navigation error status onto it by name (Enum.TryParse), so it holds the same names.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public enum HomeScreenErrorStatus
    {
        Unknown,
        CertificateCommonNameIsIncorrect,
        CertificateExpired,
        ClientCertificateContainsErrors,
        CertificateRevoked,
        CertificateIsInvalid,
        ServerUnreachable,
        Timeout,
        ErrorHttpInvalidServerResponse,
        ConnectionAborted,
        ConnectionReset,
        Disconnected,
        CannotConnect,
        HostNameNotResolved,
        OperationCanceled,
        RedirectFailed,
        UnexpectedError,
        ValidAuthenticationCredentialsRequired,
        ValidProxyAuthenticationRequired
    }
}
