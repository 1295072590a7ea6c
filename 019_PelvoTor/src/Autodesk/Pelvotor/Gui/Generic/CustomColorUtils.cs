using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Generic
{
    /// <summary>
    /// The custom colour slots shared by every colour dialog the program opens: a dialog starts with
    /// the application's slots, and the slots a user fills in are kept for the next one.
    /// </summary>
    public static class CustomColorUtils
    {
        public static void SetCustomColors(ColorDialog dialog)
        {
            dialog.CustomColors = Autodesk.Pelvotor.Api.Application.GetCustomColors();
        }

        public static void SaveCustomColorSelections(ColorDialog dialog)
        {
            Autodesk.Pelvotor.Api.Application.SetCustomColors(dialog.CustomColors);
        }
    }
}
