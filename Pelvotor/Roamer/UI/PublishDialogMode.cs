/*
 * Modes a publish dialog can open in, from export to password prompt.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
    public enum PublishDialogMode
    {
        Export,
        Publish,
        View,
        PasswordPrompt,
        Double,
    }
}
