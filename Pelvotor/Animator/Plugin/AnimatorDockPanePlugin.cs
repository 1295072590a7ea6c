
namespace Autodesk.Pelvotor.Animator.Plugin
{
using PelvoTor.clr;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Internal.ApiImplementation;
    /// <summary>
    /// Registered with the id "AnimatorDockPane" and vendor "Pelvotor"; AnimatorCommand finds
    /// this pane as "AnimatorDockPane.Pelvotor", so both must change together.
    /// </summary>
    [Plugin("AnimatorDockPane", "Pelvotor",
        DisplayName = "Animator (non-localized)")]
    [PluginLicense("PLUGIN_LICENSE_KEY")]


    [DockPanePlugin(800, 400, AutoScroll = false, FixedSize = false )]
    [Strings("animator.plugin.name")]
    public class AnimatorDockPanePlugin : DockPanePlugin
    {
       internal static readonly string prefix = "pelvotor.animator.plugin.";

        #region DockPanePlugin Overrides

        public sealed override System.Windows.Forms.Control CreateControlPane()
        {

            // Returns null when the runtime licence check failed at load time, since AnimatorWnd
            // is then never created.
            AnimatorPane wnd = AnimatorPlugin.AnimatorWnd;

            // All three must pass in this order; the pane is initialised before the "animator"
            // licence check, and any failure leaves the pane empty.
            if (wnd != null && wnd.InitializeComposite() && LcOpSecurity.Check("animator"))
                return wnd.Control;

            return null;
        }
        public sealed override  void DestroyControlPane(System.Windows.Forms.Control pane)
        {
            // Even though this is rarely (if ever) called is good practice 
            // to guard against re-entrancy.
            //
            if(!pane.IsDisposed)
                pane.Dispose();
        }
        #endregion


        #region "AnimatorPlugin Members"
        /// <summary>
        /// Always reports the help request as handled, so it is not passed on further.
        /// </summary>
        public override bool TryShowHelp()
        {
            // If the Animator plugin is displaying a message (during playback) then it cannot
            // display the Help dialog at the same time. To avoid the message dialog obscuring
            // the help dialog, we take control of the help process here. 

            NWHelp.IgnoreHelpRequest = false;
            // IgnoreHelpRequest is cleared first so this request is not dropped.
            NWHelp.ShowHelp(NWHelp.DefaultHelpFile, DefaultHelpID);
            return true;
        }

        #endregion

        private string DefaultHelpID { get {return "plugin_dlg_animator"; } }
    }//End of class AnimatorDockPanePlugin
}
