/*
 * Hosts a resizable dock pane whose content is a new ItemCatalogWindow, with the shared
 * ItemCatalogVM singleton as its view model. It merges the shared view-model templates once, as
 * the scale pane does. After loading and after each visibility change, it tells
 * ResourceCatalogVM's InvokeItemCatalog command to raise CanExecuteChanged, so controls bound to
 * that command re-query whether it can run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    [Plugin("ItemCatalogDockPanePlugin", "Pelvotor", DisplayName = "Item Catalog (non-localized)")]
    [PluginLicense("<plugin-license-key>")]
    [DockPanePlugin(800, 500, MinimumWidth = 660, MinimumHeight = 333, FixedSize = false)]
    [Strings("Takeoff.Plugin.name")]
    public sealed class ItemCatalogDockPanePlugin : WPFDockPanePlugin<ItemCatalogDockPanePlugin>
    {
        public event EventHandler VisibleChanged;
        protected override void OnLoaded()
        {
            base.OnLoaded();
            if (!Application.Current.Resources.MergedDictionaries.Contains(SharedDictionaryManager.VMTemplates))
            {
                Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.VMTemplates);
            }

            // ResourceCatalogVM.Instance can be null when this pane loads, and then the refresh is
            // skipped until the next visibility change.
            if (ResourceCatalogVM.Instance != null)
                ResourceCatalogVM.Instance.InvokeItemCatalog.RaiseCanExecuteChanged();
        }

        public override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            VisibleChanged?.Invoke(this, null);
            // The refresh comes after VisibleChanged, so that event's handlers have already run
            // when the command is re-queried.
            if (ResourceCatalogVM.Instance != null)
                ResourceCatalogVM.Instance.InvokeItemCatalog.RaiseCanExecuteChanged();
        }

        protected override BaseVM VM
        {
            get { return ItemCatalogVM.Instance; }
        }

        protected override FrameworkElement UI
        {
            get { return new ItemCatalogWindow(); }
        }

        protected override string DefaultHelpID => "dlg_Takeoff_ItemCatalog";

        internal static ItemCatalogDockPanePlugin MyPlugin { get { return LoadedInstance; } }
    }
}
