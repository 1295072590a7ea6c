/*
 * Ribbon button that only adds a settable Shortcut string to NWRibbonButton.
 */
using System.Windows;
using Autodesk.Windows;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Api.Interop;


namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    public class NWRibbonExportButton : NWRibbonButton
    {
        public string Shortcut
        {
            get;
            set;
        }
    }
}
