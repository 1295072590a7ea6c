/*
 * Lets a grid element or helper be handed a pressed key to act on.
 */
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public interface IKeypressNavigator
    {
        void KeyPressed(Keys key);
    }
}
