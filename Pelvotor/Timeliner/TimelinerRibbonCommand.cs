/*
 * Registers the TimeLiner ribbon add-in, togglable and bound to Ctrl+F3, as a
 * DockPaneRibbonCommand. The class only supplies values the base class asks for: the help topic,
 * the dock pane plugin identifier and a fallback display name.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Timeliner
{
  [Plugin("TimelinerRibbonCommand", "Pelvotor", DisplayName = "TimeLiner Ribbon Add-in (non-localized)"), Strings("Timeliner.Plugin.name")]
  [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
  [AddInPlugin(AddInLocation.AddIn, CanToggle = true, Icon = "Ribbon_TimeLiner_16.ico", LoadForCanExecute = true, Shortcut = "Ctrl+F3")]
  public class TimelinerRibbonCommand : DockPaneRibbonCommand
  {
    protected override string DefaultHelpID
    {
      get { return "dlg_TIMELINER_WND"; }
    }

    protected override string DockPanePluginID
    {
      get { return "TimelinerDockPane.Pelvotor"; }
    }

    protected override string FallbackDockPanePluginName
    {
      get
      {
        // Read from the application's resources by key each time it is asked for.
        return Application.Resources.GetStringSafe("Timeliner.Plugin.DisplayName");
      }
    }
  }
}
