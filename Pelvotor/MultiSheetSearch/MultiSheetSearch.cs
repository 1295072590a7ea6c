/*
 * Registers two plugins for finding the selected item in other sheets and models: a resizable dock
 * pane hosting MultiSheetSearchWindow, and a command that opens it. The pane keeps its view model
 * in a static property that both classes share. The command loads the pane through its plugin
 * record if needed, makes it visible and asks the view model to associate. It is enabled only when
 * exactly one item is selected.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.MultiSheetSearch.VM;
using Autodesk.Pelvotor.MultiSheetSearch.View;

namespace Autodesk.Pelvotor.MultiSheetSearch
{
  [Autodesk.Pelvotor.Api.Plugins.Plugin("MultiSheetSearchPane", "Pelvotor",
    DisplayName = "Find Item in Other Sheets and Models (non-localized)")]
  [Internal.ApiImplementation.PluginLicense("<plugin-license-key>")]
  [Autodesk.Pelvotor.Api.Plugins.DockPanePlugin(300, 200, FixedSize = false, AutoScroll = true)]
  public sealed class MultiSheetSearchPane : WPFDockPanePlugin<MultiSheetSearchPane>
  {
    /// <summary>
    /// Refreshes the search each time the pane becomes visible, as long as a view model exists.
    /// </summary>
    public override void OnVisibleChanged()
    {
      if (((DockPanePlugin)this).Visible && (ViewModel != null))
      {
        ViewModel.UpdateSearch();
      }
    }

    protected override BaseVM VM
    {
      get
      {
        // Each read of VM builds a new view model and replaces the shared ViewModel.
        ViewModel = new MultiSheetSearchWindowVM();
        return ViewModel;
      }
    }

    protected override System.Windows.FrameworkElement UI
    {
      get { return new MultiSheetSearchWindow(); }
    }

    protected override string DefaultHelpID
    {
      get { return ((Plugin)this).Id; }
    }

    internal static MultiSheetSearchPane MyPlugin
    {
      get { return LoadedInstance as MultiSheetSearchPane; }
    }

    internal static MultiSheetSearchWindowVM ViewModel { get; private set; }

  }

  [Plugin("MultiSheetSearchPaneCommand", "Pelvotor",
    DisplayName = "Find Item in Other Sheets/Models... (non-localized)"),
    Internal.ApiImplementation.PluginLicense("<plugin-license-key>"),
    AddInPlugin(AddInLocation.Home | AddInLocation.Selection, CanToggle = true,
        LoadForCanExecute = true)]
  public class MultiSheetSearchPaneCommand : AddInPlugin
  {
    public override int Execute(params string[] parameters)
    {
      if (MultiSheetSearchPane.MyPlugin == null)
      {
        // The record id is the pane's plugin name followed by its developer id, as given in the
        // pane's attribute.
        var item = Application.Plugins.FindPlugin(
            "MultiSheetSearchPane.Pelvotor") as DockPanePluginRecord;
        if (item != null)
        {
          item.TryLoadPlugin();
        }
      }
      if (MultiSheetSearchPane.MyPlugin != null)
      {
        if (!((DockPanePlugin)MultiSheetSearchPane.MyPlugin).Visible)
        {
          ((DockPanePlugin)MultiSheetSearchPane.MyPlugin).Visible = true;
        }
        if (MultiSheetSearchPane.ViewModel != null)
        {
          // Runs after the pane is shown. Execute returns 0 whether or not loading succeeded.
          MultiSheetSearchPane.ViewModel.DoAssociation();
        }
      }
      return 0;
    }

    public override CommandState CanExecute()
    {
      var state = new CommandState();

      // Enabled only for a single selected item; selecting none or several disables the command.
      if (Application.MainDocument.CurrentSelection.SelectedItems.Count == 1)
      {
        state.IsEnabled = true;
      }
      else
      {
        state.IsEnabled = false;
      }
      return state;
    }

    public override bool TryShowHelp()
    {
      NWHelp.IgnoreHelpRequest = false;

      // The help topic is the command's id prefixed with cmd_.
      NWHelp.ShowHelp(NWHelp.DefaultHelpFile,

      "cmd_" + Id);
      return true;
    }
  }
}
