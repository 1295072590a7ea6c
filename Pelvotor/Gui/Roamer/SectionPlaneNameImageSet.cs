// The program's own missing class SectionPlaneNameImageSet (no file held it), written from its only
// caller, SectionPlaneSettingsControl: the type of the items of the section plane alignment combos (an
// alignment's name with its image). The caller only tests an item's type.
namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class SectionPlaneNameImageSet
    {
    }
}
