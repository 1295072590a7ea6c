// Plug-in host stand-in: Autodesk.Pelvotor.Internal.ApiImplementation.DockPaneRibbonCommand, the base of
// an add-in whose ribbon command shows or hides a dock pane plug-in (DockPanePluginID, "Name.DeveloperId").
// Execute loads the pane's plug-in and toggles it (showing makes it the active pane); CanExecute is
// checked while the pane is shown. The pane's display name, or FallbackDockPanePluginName when it has
// none, names the command; DefaultHelpID is its help topic.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public abstract class DockPaneRibbonCommand : AddInPlugin
    {
        protected abstract string DockPanePluginID { get; }

        protected abstract string FallbackDockPanePluginName { get; }

        protected virtual string DefaultHelpID
        {
            get { return null; }
        }

        /// <summary>Called after the pane was shown (true) or hidden (false).</summary>
        protected virtual void OnExecute(bool visible)
        {
        }

        /// <summary>The pane's plug-in, loaded; null when it cannot load.</summary>
        protected DockPanePlugin DockPane
        {
            get
            {
                var record = Application.Plugins.FindPlugin(DockPanePluginID);
                return record == null ? null : record.TryLoadPlugin() as DockPanePlugin;
            }
        }

        public override int Execute(params string[] parameters)
        {
            var pane = DockPane;
            if (pane == null)
                return -1;
            if (pane.Visible)
                pane.Visible = false;
            else
                pane.ActivatePane();
            OnExecute(pane.Visible);
            return 0;
        }

        public override CommandState CanExecute()
        {
            var record = Application.Plugins.FindPlugin(DockPanePluginID);
            var state = new CommandState(record != null && record.IsEnabled);
            var pane = record == null ? null : record.LoadedPlugin as DockPanePlugin;
            state.IsChecked = pane != null && pane.Visible;
            state.OverrideDisplayName = record != null ? record.DisplayName : FallbackDockPanePluginName;
            return state;
        }
    }
}
