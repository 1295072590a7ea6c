using System.Timers;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
    /// <summary>
    /// The scripter window plugin. This is responsible for handling the standard window side plugin
    /// functionality of the descripter window - and not the window itself.
    /// </summary>
    [Plugin("ScripterDockPane", "Pelvotor",
    DisplayName = "Scripter (non-localized)")]
    [PluginLicense("PLUGIN_LICENSE_KEY")]
    [DockPanePlugin(800, 400,
        FixedSize = false, AutoScroll = false)]
    [Strings("scripter.plugin.name")]
    public class ScripterDockPanePlugin : DockPanePlugin
    {
        /// <summary>
        /// The window plugin instance available for global access.
        /// </summary>
        internal static ScripterDockPanePlugin LoadedInstance { get; private set; }

        /// <summary>
        /// The actual code implementation of this dockpanel plugin.
        /// </summary>
        private ScripterWnd ScripterWnd;
        
        /// <summary>
        /// Convenience method to get the scripter window from the plugin wrapper.
        /// </summary>
        public ScripterWnd Window
        {
            get
            {
                return ScripterWnd;
            }
        }

        /// <summary>
        /// The window plugin has loaded. Initialise the plugin variables.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Set only after the base load and cleared before the base unload, so LoadedInstance
            // is non-null only while the plugin is loaded.
            LoadedInstance = this;
        }

        /// <summary>
        /// The window side plugin is unloading. Clear the instance.
        /// </summary>
        protected override void OnUnloading()
        {
            LoadedInstance = null;
            base.OnUnloading();
        }
        
        // Create the UI
        public sealed override Control CreateControlPane()
        {
            // The window is built only under the "animator_runtime" check; a failed
            // InitializeComposite gives no pane.
            if (LcOpSecurity.Check("animator_runtime"))
            {
                // Create the user interface.
                ScripterWnd = new ScripterWnd(null);
                if (!ScripterWnd.InitializeComposite())
                {
                    return null;
                }
            }

            // The pane is shown only under the "animator" check; otherwise null is returned.
            if (LcOpSecurity.Check("animator"))
            {
                // Write into the scripter should remain disabled when playback only is permitted.
                ScripterWnd.UpdateAll();
                return ScripterWnd.Control;
            }
            return null;
        }

        /// <summary>
        /// Destroy the UI. You must call Dispose explicitly in .Net 2.0 but not
        /// in .Net 1.0
        /// </summary>
        public sealed override void DestroyControlPane(Control pane)
        {
            // An already disposed pane is not disposed again.
            if (!pane.IsDisposed)
                pane.Dispose();      // This is needed in .Net 2.0
        }

        /// <summary>
        /// Show the default help file.
        /// </summary>
        /// <returns></returns>
        public override bool TryShowHelp()
        {
            // The ignore flag is cleared first so this request is not dropped.
            NWHelp.IgnoreHelpRequest = false;
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile, DefaultHelpID);
            return true;
        }
        
        private string DefaultHelpID { get { return "plugin_dlg_scripter"; } }

    }
}
