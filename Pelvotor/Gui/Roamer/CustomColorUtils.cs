// The program's own class CustomColorUtils (no file holds it), written from its caller
// NWRibbonColorGallery: a colour dialog opened from the ribbon shows the user's custom colours, and
// the custom colours chosen in it are kept for the next one. They are kept in the application's
// custom colour list (Api.Application.GetCustomColors / SetCustomColors).
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public static class CustomColorUtils
    {
        public static void SetCustomColors(ColorDialog dialog)
        {
            int[] colors = Api.Application.GetCustomColors();
            if (colors != null)
            {
                dialog.CustomColors = colors;
            }
        }

        public static void SaveCustomColorSelections(ColorDialog dialog)
        {
            Api.Application.SetCustomColors(dialog.CustomColors);
        }
    }
}
