// The program's own missing enum WindowMessages (no file held it), written from its callers (the main
// window's message filter): the Windows messages it looks for, with their Windows values.
namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    public enum WindowMessages
    {
        WM_KEYDOWN = 0x0100,
        WM_SYSKEYDOWN = 0x0104,
        WM_LBUTTONDOWN = 0x0201,
        WM_RBUTTONDOWN = 0x0204,
    }
}
