using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    [Plugin("TakeoffWorkbookRibbonCommand", "Pelvotor",
        DisplayName = "Quantification(non-localized)"
        )
    ]
    [PluginLicense("LICENSE_KEY_PLACEHOLDER")]
    [AddInPlugin(AddInLocation.AddIn, CanToggle = true, Icon = "Ribbon_Quantification_16.ico", Shortcut = "Ctrl+F8", LoadForCanExecute = true)]
    [Strings("Takeoff.Plugin.name")]
    public class TakeoffWorkbookRibbonCommand : DockPaneRibbonCommand
    {
        /// <summary>
        /// Must equal the workbook pane's plugin name and author id, "TakeoffWorkbookPane" and
        /// "Pelvotor", or the toggle will not find the pane.
        /// </summary>
        protected override string DockPanePluginID => "TakeoffWorkbookPane.Pelvotor";

        /// <summary>
        /// Uses the pane's localized display name as the fallback pane name.
        /// </summary>
        protected override string FallbackDockPanePluginName => Application.Resources.GetStringSafe("TakeoffWorkbookPane.Pelvotor.DisplayName");

        protected override string DefaultHelpID => "dlg_Takeoff_TakeoffWorkbook";
    }
}
