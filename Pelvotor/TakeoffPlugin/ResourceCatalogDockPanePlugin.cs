/*
 * Hosts the resource catalog as a resizable WPF dock pane, 800 by 500 by default and no smaller
 * than 660 by 333. When the pane loads and whenever its visibility changes, it asks the item
 * catalog's InvokeResourceCatalog command to re-query whether it can run. Controls bound to that
 * command therefore follow the pane's state.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.View;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    [Plugin("ResourceCatalogDockPanePlugin", "Pelvotor", DisplayName = "Resource Catalog")]
    [PluginLicense("LICENSE_KEY_PLACEHOLDER")]
    [DockPanePlugin(800, 500, MinimumHeight = 333, MinimumWidth = 660, FixedSize = false)]
    [Strings("Takeoff.Plugin.name")]
    public sealed class ResourceCatalogDockPanePlugin : WPFDockPanePlugin<ResourceCatalogDockPanePlugin>
    {
        public event EventHandler VisibleChanged;
        internal static ResourceCatalogDockPanePlugin MyPlugin => LoadedInstance;

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The Contains check stops the shared view-model templates from being merged again if
            // they are already in application resources.
            if (!(Application.Current.Resources.MergedDictionaries.Contains(SharedDictionaryManager.VMTemplates)))
            {
                Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.VMTemplates);
            }
            // The null-conditional skips the refresh when no item catalog view model exists yet.
            ItemCatalogVM.Instance?.InvokeResourceCatalog.RaiseCanExecuteChanged();
        }

        public override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Subscribers receive null event args, so they must read state from the sender.
            VisibleChanged?.Invoke(this, null);
            ItemCatalogVM.Instance?.InvokeResourceCatalog.RaiseCanExecuteChanged();
        }

        protected override BaseVM VM => ResourceCatalogVM.Instance;

        /// <summary>
        /// The expression body builds a new window on every read of UI.
        /// </summary>
        protected override FrameworkElement UI => new ResourceCatalogWindow();

        protected override string DefaultHelpID => "dlg_Takeoff_ResourceCatalog";
    }
}
