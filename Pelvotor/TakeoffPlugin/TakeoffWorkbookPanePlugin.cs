/*
 * Hosts the quantification workbook as a resizable WPF dock pane, 800 by 500 by default with a
 * minimum width of 1450. On load it merges the shared view-model templates into application
 * resources. Visibility changes are passed on through the pane's own VisibleChanged event. The
 * workbook view model is set up on first request and then cached in a field.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.View;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    [
        Plugin("TakeoffWorkbookPane", "Pelvotor",
        DisplayName = "Quantification Workbook"
        )
    ]
    [
        PluginLicense("LICENSE_KEY_PLACEHOLDER")
    ]
    [
    DockPanePlugin(800, 500, MinimumHeight = 300, MinimumWidth = 1450, FixedSize = false)
    ]
    [
    Strings("Takeoff.Plugin.name")
    ]
    public sealed class TakeoffWorkbookPanePlugin : WPFDockPanePlugin<TakeoffWorkbookPanePlugin>
    {
        public event EventHandler VisibleChanged;
        /// <summary>
        /// Cache for the workbook view model; it stays null until VM is first read.
        /// </summary>
        private TakeoffWorkbookWindowVM m_takeoff_workbook = null;

        internal static TakeoffWorkbookPanePlugin MyPlugin => LoadedInstance;

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Merges the shared template dictionary only if it is absent; otherwise
            // MergedDictionaries would hold it twice.
            if (!(Application.Current.Resources.MergedDictionaries.Contains(SharedDictionaryManager.VMTemplates)))
            {
                Application.Current.Resources.MergedDictionaries.Add(SharedDictionaryManager.VMTemplates);
            }
        }

        public override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Subscribers receive null event args.
            VisibleChanged?.Invoke(this, null);
        }

        protected override BaseVM VM
        {
            get
            {
                // Initialization runs only while the cache is empty; once Instance is stored,
                // later reads return the cached view model without initializing again.
                if (m_takeoff_workbook == null)
                {
                    TakeoffWorkbookWindowVM.Initialization();
                    m_takeoff_workbook = TakeoffWorkbookWindowVM.Instance;
                }
                return m_takeoff_workbook;
            }
        }

        /// <summary>
        /// Builds a fresh window on every read of UI.
        /// </summary>
        protected override FrameworkElement UI => new TakeoffWorkbookWindow();

        protected override string DefaultHelpID => "dlg_Takeoff_TakeoffWorkbook";
    }
}
