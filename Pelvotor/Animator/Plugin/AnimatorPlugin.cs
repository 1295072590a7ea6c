

namespace Autodesk.Pelvotor.Animator.Plugin
{
using PelvoTor.clr;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Interop.Roamer;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Animator.Interop;
using PelvoTor.api;
using PelvoTor.api.v0600;
    public class AnimatorPlugin : IEventPlugin, ICommandLayoutPlugin
    {
        /// <summary>
        /// Stays null when the "animator_runtime" check fails, and CreateControlPane then returns
        /// no control.
        /// </summary>
        static public AnimatorPane AnimatorWnd { get;  private set; }

#region "IPlugin methods"
        /// <summary>
        /// Runs once at load; the pane is built only if the runtime licence passes, using the
        /// prefix the loader passes in.
        /// </summary>
        void IEventPlugin.Initialise(string locale, string prefix)
        {

            // The plugin loader will only generate the basic PluginRecord objects.
            // At this point we are only asked to initialize ourselves
            //
            if (LcOpSecurity.Check("animator_runtime"))
                AnimatorWnd = new AnimatorPane(prefix);

        }
        void IEventPlugin.AppInitialised()
        {
            // No post-initialisation required
        }
        void IEventPlugin.AppTerminating()
        {
            // The null check skips raising the event when no handler has subscribed; the static
            // event has no other guard.
            if (TerminateEvent != null)
                TerminateEvent(this,  new EventArgs());
        }
#endregion
        /// <summary>
        /// Static, so subscribers stay attached across plugin instances until they unsubscribe.
        /// </summary>
        static public event EventHandler TerminateEvent;


#region "ICmdLayoutPlugin Overrides"
        string ICommandLayoutPlugin.LayoutFile
        {
            get
            {
                // Animator is a default plugin that ships with the product so it does not come with its own
                // plugin resource. As such returning a command file that contains the shared commands that enable
                // us to use the shared images and strings instead of duplicating them within this plugin's resources.
                //
                if (LcOpSecurity.Check( "animator_runtime"))
                    return "AnimatorCommands.xml";

                // Without the runtime licence no command file is supplied, so the shared commands
                // are not loaded.
                return string.Empty;
            }

        }
        string ICommandLayoutPlugin.HelpFile { get {return NWHelp.DefaultHelpFile;}}
#endregion


#region "ICommandPlugin Members"
        /// <summary>
        /// Zero commands, so the index-based members below should never be asked for a real index
        /// and return empty strings.
        /// </summary>
        int ICommandLayoutPlugin.CmdCount {get { return 0;}}
        string ICommandLayoutPlugin.CmdId(int ndx) { return "";}
#endregion


        string ICommandLayoutPlugin.ParentCmdId(int ndx)
        {
            return string.Empty;
        }

        string ICommandLayoutPlugin.Category(int ndx)
        {
            return string.Empty;
        }


        string ICommandLayoutPlugin.HelpID(int ndx)
        {
            return string.Empty;
        }
    }//End of class


    [RoamerPluginFactory]
    public class MyPluginFactory : IPluginFactory
    {
        #region IPluginFactory

        /// <summary>
        /// Ignores the attribute and always returns exactly one new AnimatorPlugin.
        /// </summary>
        IList<object> IPluginFactory.CreatePlugins(Attribute attrib)
        {
            IList<object> plugins = new List<object>();
            plugins.Add(new AnimatorPlugin());
            return plugins;
        }
        #endregion
    }

}
