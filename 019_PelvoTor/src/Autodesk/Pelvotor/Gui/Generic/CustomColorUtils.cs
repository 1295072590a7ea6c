using System.Windows.Forms;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Generic
{
    /// <summary>
    /// The user's custom colours shared by every colour dialog of the program: a dialog is given them
    /// before it opens, and the ones the user made in it are kept when it closes with OK.
    /// </summary>
    public static class CustomColorUtils
    {
        public static void SetCustomColors(ColorDialog dialog)
        {
            dialog.CustomColors = Application.GetCustomColors();
        }

        public static void SaveCustomColorSelections(ColorDialog dialog)
        {
            Application.SetCustomColors(dialog.CustomColors);
        }
    }
}
