// The program's own missing WindowsMessages (no file holds it), written from its caller (the selection
// tree's window host): the window message codes it compares with.
namespace Autodesk.Pelvotor.Gui.Interface.Native
{
    public enum WindowsMessages
    {
        WM_KEYDOWN = 0x0100,
    }
}
