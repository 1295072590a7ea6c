/*
 * Hosts a resizable dock pane whose content is a new CustomizeScaleWindow, with the shared
 * CustomizeScaleVM singleton as its view model. When the pane loads, it merges the shared
 * view-model templates dictionary into the application resources so the window's data templates
 * can resolve. Visibility changes go to the base class first and are then forwarded to the
 * VisibleChanged event.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.View;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    [Plugin("CustomizeScaleDockPanePlugin", "Pelvotor", DisplayName = "Set Scale by Measurement (non-localized)")]
    [PluginLicense("<plugin-license-key>")]
    [DockPanePlugin(400, 350, MinimumWidth = 330, MinimumHeight = 300, FixedSize = false)]
    [Strings("Takeoff.Plugin.name")]
    public sealed class CustomizeScaleDockPanePlugin : WPFDockPanePlugin<CustomizeScaleDockPanePlugin>
    {
        public event EventHandler VisibleChanged;
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The Contains check stops this pane, or any other pane doing the same, from merging
            // the same dictionary twice on repeated loads.
            if (!Application.Current.Resources.MergedDictionaries.Contains(SharedDictionaryManager.VMTemplates))
            {
                Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.VMTemplates);
            }
        }

        public override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // The event is raised with null event data, so handlers must not read the args.
            VisibleChanged?.Invoke(this, null);
        }

        protected override BaseVM VM
        {
            get { return CustomizeScaleVM.Instance; }
        }

        protected override FrameworkElement UI
        {
            get { return new CustomizeScaleWindow(); }
        }

        protected override string DefaultHelpID => "dlg_Takeoff_CustomizeScale";

        internal static CustomizeScaleDockPanePlugin MyPlugin { get { return LoadedInstance; } }
    }
}
