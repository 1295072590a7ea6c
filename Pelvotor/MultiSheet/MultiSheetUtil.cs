// The program's own missing class MultiSheetUtil (no file held it), written from its caller (SheetVM.Name):
// whether another sheet of the main document already has a name, and a name made new with a number.
using System.Text.RegularExpressions;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.MultiSheet
{
    internal static class MultiSheetUtil
    {
        /// <summary>True when a sheet of the main document has that display name.</summary>
        internal static bool HasSameSheetName(string name)
        {
            DocumentInfo doc_info = Application.MainDocument.DocumentInfo;
            foreach (SheetInfo sheet in doc_info.Children)
            {
                if (sheet.DisplayName == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Gives the name the number ("Name (2)" from "Name" or "Name (1)"); returns the next number to try.</summary>
        internal static int NameExpansionByNumber(ref string name, int number)
        {
            name = Regex.Replace(name ?? string.Empty, @" \(\d+\)$", string.Empty) + " (" + number + ")";
            return number + 1;
        }
    }
}
