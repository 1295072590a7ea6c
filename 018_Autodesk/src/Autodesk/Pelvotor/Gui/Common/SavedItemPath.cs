using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
    public class SavedItemPath : LcOpElementItemPath
    {
        /// <summary>
        /// Adds a fixed label so the path stands out in logs.
        /// </summary>
        public override string ToString()
        {
            string str = base.GetPath();
            // Newlines become commas so the whole path prints on a single line.
            str = str.Replace('\n', ',');
            return "SavedItemPath: " + str;
        }
    } 
}
