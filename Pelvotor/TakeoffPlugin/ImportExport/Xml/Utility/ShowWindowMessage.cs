/*
 * Shows a message to the user in a message box with an error icon; Default offers one shared
 * instance.
 */
using Autodesk.Pelvotor.Gui;

using NW = Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility
{
    public sealed class ShowWindowMessage : NW.IShowMessage
    {
        internal static readonly NW.IShowMessage Default = new ShowWindowMessage();

        public void ShowMessage(string message, string caption)
        {
            NWMessageBox.Show(message, caption, NWMessageBox.Icon.Error);
        }
    }
}
