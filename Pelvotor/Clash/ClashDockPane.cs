using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;

using Unity;
using Unity.Resolution;
using Application = Autodesk.Pelvotor.Api.Application;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Threading;

namespace Autodesk.Pelvotor.Clash
{
    [Plugin("ClashDockPane", "Pelvotor",
        DisplayName = "Clash Detective (non-localized)")]
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [DockPanePlugin(800, 680, MinimumWidth = 765, MinimumHeight = 595, FixedSize = false, AutoScroll = true)]
    [Strings("Clash.Plugin.name")]
    //
    // DockPane Plugin handles the clash detective tab of the new UI 
    // This plugin will resolve the container and generate the view for the pane
    //
    public sealed class ClashDockPane : UnityPlugin
    {
        static private ClashDockPane s_plugin = null;
        private System.Windows.FrameworkElement m_root_visual;

        public ClashDockPane() : base()
        {
            // The last constructed instance wins; every static helper below reads this field and
            // depends on the plugin having been created first.
            s_plugin = this;
        }

        protected override System.Windows.UIElement CreateRootVisual()
        {
            // Store the current visible and active state to the service before calling resolve which will trigger the active and visible changed events
            // The service owns the data between these two panes
            this.Container.Resolve<IClashService>().IsDockPaneVisible = this.Visible;
           
            ClashWindow clash_win = this.Container.Resolve<ClashWindow>();
            s_plugin.m_root_visual = clash_win;
            return clash_win;
        }

        // provide access to the root visual for use in tests
        internal static FrameworkElement RootVisual
        {
            // Null until the root visual has been created, or while no plugin instance exists.
            get {return s_plugin?.m_root_visual; }
        }

        // provide access to plugin's id string
        internal static string PluginId
        {
            get { return "ClashDockPane.Pelvotor"; }
        }

        /// <summary>
        /// Falls back to the given default when no plugin exists yet or the lookup yields null or
        /// an empty string.
        /// </summary>
        internal static string GetLocalisedString(string resourceId, string defaultString)
        {
            if (s_plugin == null)
                return defaultString;

            string localisedString = s_plugin.TryGetString(resourceId);
            if (string.IsNullOrEmpty(localisedString))
                localisedString = defaultString;

            return localisedString;
        }

        internal static string GetLocalisedString(string resourceId)
        {
            // Fixed marker text returned when no plugin instance exists to look up resources.
            if (s_plugin == null)
                return "UNLOCALISED STRING";

            return s_plugin.GetStringSafe(resourceId);
        }

        /// <summary>
        /// Unlike the overloads above, this returns null both when no plugin exists and when the
        /// lookup finds nothing, leaving the fallback to the caller.
        /// </summary>
        internal static string GetLocalisedStringOrNull(string resourceId)
        {
            if (s_plugin == null)
                return null;

            return s_plugin.TryGetString(resourceId);
        }
    
        // Activate clash pane
        internal static void Activate()
        {
            // Assumes the plugin has been constructed; a null plugin field throws here.
            s_plugin.ActivatePane();
        }

        /// <summary>
        /// this enables all services, cache bindings, UI components... to be handled outside of the UI classes 
        /// </summary>
        protected override void InitializePlugin()
        {
            // Singletons, so the panes, views and view models share one service instance that
            // holds the visible and active state.
            this.Container.RegisterSingleton<IClashService, ClashService>();
            
            this.Container.RegisterSingleton<IUIService, UIService>();
            this.Container.RegisterSingleton<ClashWindowVM>();
            this.Container.RegisterSingleton<RulesTabVM>();
            this.Container.RegisterSingleton<SelectTabVM>();
            this.Container.RegisterSingleton<ReportTabVM>();
            this.Container.RegisterSingleton<ResultsTabVM>();
            this.Container.RegisterSingleton<TestsVM>();
        }

        /// <summary>
        /// handle registering all the views (views are attached to regions )
        /// </summary>
        /// <param name="regionManager"></param>
        protected override void RegisterRegions(IRegionManager regionManager)
        {
            // The four tab views share one region, so that region holds four views, added in this
            // order.
            base.RegisterRegions(regionManager);
            regionManager.RegisterViewWithRegion("TestsRegion", typeof(TestsView));
            regionManager.RegisterViewWithRegion("CurrentTestRegion", typeof(CurrentTest));
            regionManager.RegisterViewWithRegion("TestDetailsRegion", typeof(ResultsTab));
            regionManager.RegisterViewWithRegion("TestDetailsRegion", typeof(ReportTab));
            regionManager.RegisterViewWithRegion("TestDetailsRegion", typeof(RulesTab));
            regionManager.RegisterViewWithRegion("TestDetailsRegion", typeof(SelectTab));

            regionManager.RegisterViewWithRegion("DisplayOptionsRegion", typeof(DisplayOptionsView));
            regionManager.RegisterViewWithRegion("ItemDetailsRegion", typeof(ItemDetailsView));
        }

        /// <summary>
        /// Handle switching the Active property on the service when the active state changes
        /// </summary>
        /// <param name="isActive"></param>
        public override void OnActivePaneChanged(bool isActive)
        {
            base.OnActivePaneChanged(isActive);
            // Keeps the shared service in step with the pane so code outside the UI can react to
            // activation.
            this.Container.Resolve<IClashService>().IsDockPaneActive = isActive;
        }

        /// <summary>
        /// Handle switching the Visible property on the service when the visiablity changes
        /// </summary>
        public override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            this.Container.Resolve<IClashService>().IsDockPaneVisible = this.Visible;
        }

        public override bool TryShowHelp()
        {
            this.ShowHelp();
            return true;
        }

        /// <summary>
        /// The screen point is ignored; the same help topic opens wherever help is requested.
        /// </summary>
        public override bool TryShowHelpAtScreenPoint(int x, int y)
        {
            this.ShowHelp();
            return true;
        }

        private void ShowHelp()
        {
            // Clears the suppression flag first so this explicit request is not dropped.
            NWHelp.IgnoreHelpRequest = false;
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "dlg_Clash_Window");
        }


        /// <summary>
        /// Lets code outside the pane resolve from the plugin container; throws if no plugin has
        /// been constructed.
        /// </summary>
        public static T Resolve<T>(params ResolverOverride[] overrides) 
        {
            return s_plugin.Container.Resolve<T>(overrides);
        }
    }

    [Plugin("ClashWindowCommand", "Pelvotor", DisplayName = "Clash Detective (non-localized)")]
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    [AddInPlugin(AddInLocation.CustomizeToolbarTools, CanToggle = true, LoadForCanExecute = true, Icon = "Ribbon_ClashDetective_16.ico", Shortcut = "Ctrl+F2")]
    [Strings("Clash.Plugin.name")]
    //
    // Command handler to manage documentation in the Ribbon and attached to a dockpane with the ClashDockPane plugin
    //
    public class ClashWindowCommand : DockPaneRibbonCommand
    {
        protected override string DockPanePluginID
        {
            // Must match the plugin id and developer id in the dock pane's Plugin attribute for
            // the command to find its pane.
            get {return ClashDockPane.PluginId; }
        }

        protected override string FallbackDockPanePluginName
        {
            get { return Application.Resources.GetStringSafe("Clash.Plugin.DisplayName");  }
        }

        protected override string DefaultHelpID
        {
            get { return "dlg_Clash_Window";  }
        }
    }
}
