// Host API stand-in: Autodesk.Pelvotor.Api.MessageCenterCategory, how serious a message posted to the
// user is.
namespace Autodesk.Pelvotor.Api
{
    public enum MessageCenterCategory
    {
        Information,
        Warning,
        Error,
    }
}
