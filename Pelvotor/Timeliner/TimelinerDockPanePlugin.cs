using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Timeliner.View;
using Autodesk.Pelvotor.Timeliner.VM;

namespace Autodesk.Pelvotor.Timeliner
{
  using Application = Autodesk.Pelvotor.Api.Application;

  /// <summary>
  /// The TimeLiner dock pane ("TimelinerDockPane.Pelvotor", toggled by TimelinerRibbonCommand): its pane
  /// holds the TimeLiner tabs (tasks, data sources, configure, simulate) over one TabsWindowVM. MyPlugin is
  /// the instance the host made; its strings are the TimeLiner's.
  /// </summary>
  [Plugin("TimelinerDockPane", "Pelvotor", DisplayName = "TimeLiner (non-localized)")]
  [Strings("Timeliner.Plugin.name")]
  [DockPanePlugin(800, 300, MinimumWidth = 200, MinimumHeight = 100)]
  [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
  public class TimelinerDockPanePlugin : DockPanePlugin
  {
    internal const string PluginId = "TimelinerDockPane.Pelvotor";

    public TimelinerDockPanePlugin()
    {
      MyPlugin = this;
    }

    /// <summary>The TimeLiner pane's plug-in, once made.</summary>
    public static TimelinerDockPanePlugin MyPlugin { get; private set; }

    /// <summary>The view model of the pane's tabs, while the pane's control exists.</summary>
    internal TabsWindowVM ViewModel { get; private set; }

    /// <summary>Shows the TimeLiner pane and makes it the active one (the host makes the plug-in if need be).</summary>
    public static void Activate()
    {
      var pane = MyPlugin;
      if (pane == null)
      {
        var record = Application.Plugins.FindPlugin(PluginId);
        pane = record == null ? null : record.TryLoadPlugin() as TimelinerDockPanePlugin;
      }
      if (pane != null)
      {
        pane.ActivatePane();
      }
    }

    public override Control CreateControlPane()
    {
      ViewModel = new TabsWindowVM();
      var host = new ElementHost();
      host.Dock = DockStyle.Fill;
      host.Child = new TabsWindow(ViewModel);
      return host;
    }

    public override void DestroyControlPane(Control pane)
    {
      base.DestroyControlPane(pane);
      if (ViewModel != null)
      {
        ViewModel.Dispose();
        ViewModel = null;
      }
    }
  }
}
