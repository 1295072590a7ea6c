// The program's own missing class CustomColorUtils (no file held it), written from its callers (the
// colour dialogs of the rendering plug-in, TimeLiner, options, ribbon colour gallery, background
// settings): a WinForms colour dialog starts with the user's custom colours kept by the application,
// and the ones the user leaves in it are kept again. Both hold 0x00BBGGRR values.
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Generic
{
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
