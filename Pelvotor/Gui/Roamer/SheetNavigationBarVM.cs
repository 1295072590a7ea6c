// Written (no file holds it): the view model the status bar gives its sheet navigation when the
// multi-sheet commands are licensed. Its callers use none of its members.
namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class SheetNavigationBarVM
    {
    }
}
