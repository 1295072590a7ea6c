// Stand-in for Autodesk.Weave.Wpf.Enums.WeaveIconName: the names of the kit's icons that the program
// shows (the message center's category icons).
namespace Autodesk.Weave.Wpf.Enums
{
    public enum WeaveIconName
    {
        None,
        Critical,
        Warning,
        Information,
    }
}
