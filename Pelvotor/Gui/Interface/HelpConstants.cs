/*
 * Declares HelpConstants, holding one integer constant, None, equal to zero.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
    public class HelpConstants
    {
        public const int None = 0;
    }
}
