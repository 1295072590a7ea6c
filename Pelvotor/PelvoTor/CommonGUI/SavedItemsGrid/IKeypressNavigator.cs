/*
 * Receives a Windows Forms key press so a grid element can respond to navigation keys.
 */
using System.Windows.Forms;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public interface IKeypressNavigator
    {
        void KeyPressed(Keys key);
    }
}
