/*
 * Plugs the Animator into the host through three interfaces: lifecycle events, a dockable tool
 * window and a command layout. The host calls Initialise first, and it stores the locale and
 * prefix. The prefix is later passed to the AnimatorPane that the Control getter creates on first
 * use. AppTerminating forwards shutdown to every dialog subscribed to the static TerminateEvent,
 * so open modeless forms can save their settings. Licence checks decide whether a pane is built,
 * whether its control is shown, and whether the command layout file is offered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor.api.v0600;
using PelvoTor.Animator;
using PelvoTor;
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.Gui;
using PelvoTor.api;
using PelvoTor.OdViewDll;

namespace pelvotor.animator.plugin
{
    public class AnimatorPlugin : IEventPlugin, IDockToolPlugin, ICommandLayoutPlugin
    {
        // Provides a simple way for signalling that PelvoTor has terminated to forms
        // that have been opened as modeless dialogs so they can save settings when they
        // exit
        private static System.EventHandler s_terminateHandlers;
        /// <summary>
        /// Subscription is hand-written so that add and remove run synchronized on the type, which
        /// keeps concurrent subscribers from overwriting each other's delegate chain.
        /// </summary>
        public static event System.EventHandler TerminateEvent {

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                s_terminateHandlers =
                    (System.EventHandler)
                    System.Delegate.Combine(s_terminateHandlers, value);
            }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                s_terminateHandlers =
                    (System.EventHandler)
                    System.Delegate.Remove(s_terminateHandlers, value);
            }
        }
        private Control m_control;
        private string m_locale;
        private string m_prefix;
        
        AnimatorPane m_dlg;
        #region IEventPlugin
        void IEventPlugin.Initialise(string locale, string prefix)
        {
            this.m_locale = locale;
            this.m_prefix = prefix;
        }
        void IEventPlugin.AppInitialised()
        {
            
        }
        void IEventPlugin.AppTerminating()
        {
            // With no subscribers the delegate is null, and invoking it would throw during
            // shutdown.
            if (s_terminateHandlers != null)
                s_terminateHandlers(this, (System.EventArgs.Empty));
        }
        #endregion
        #region IDockToolPlugin
        System.Windows.Forms.Control IDockToolPlugin.Control
        {

            get
            {
                // The pane is built at most once, and only when the "animator_runtime" check
                // passes. Because m_dlg stays set afterwards, a build whose InitializeComposite
                // failed, or whose "animator" check failed, is never retried, and later calls keep
                // returning null.
                if (this.m_control == null && m_dlg == null && PelvoTor.clr.LcOpSecurity.Check("animator_runtime"))
                {
                    this.m_dlg = new AnimatorPane(this.m_prefix);
                    if (this.m_dlg.InitializeComposite() && PelvoTor.clr.LcOpSecurity.Check("animator"))
                        m_control = m_dlg.Control;
                }

                return m_control;
            }
        }
        System.Guid IDockToolPlugin.GUID
        {
            get
            {
                return new System.Guid("{0E419592-16D9-4666-85F7-6FBE3FDDD375}");
            }
        }
        string IDockToolPlugin.Title
        {
            get
            {
                return "Animator";
            }
        }
        string IDockToolPlugin.Icon
        {
            get
            {
                return "animator.ico";
            }
        }
        bool IDockToolPlugin.ShowOnToolbar
        {
            get
            {
                return true;
            }
        }
        bool IDockToolPlugin.AutoScroll
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region ICommandLayoutPlugin
        /// <summary>
        /// No commands are declared here, so CmdId, ParentCmdId and Category return empty strings
        /// for any index.
        /// </summary>
        int ICommandLayoutPlugin.CmdCount
        {
            get { return 0; }
        }
        string ICommandLayoutPlugin.CmdId(int ndx)
        {
            return "";
        }
        string ICommandLayoutPlugin.LayoutFile
        {
            get
            {
                // Without the runtime licence no layout file is offered, and an empty name is
                // returned instead.
                if (PelvoTor.clr.LcOpSecurity.Check("animator_runtime"))
                    return "AnimatorCommands.xml";
                else
                    return string.Empty;
            }
        }
        string ICommandLayoutPlugin.ParentCmdId(int ndx)
        {
            return "";
        }
        string ICommandLayoutPlugin.Category(int ndx)
        {
            return "";
        }
        #endregion
    }

    // Plugin factory
    [RoamerPluginFactoryAttribute()]
    public class MyPluginFactory : PelvoTor.api.IPluginFactory
    {
        // Creates plugins of the given type
        IList<object> IPluginFactory.CreatePlugins(System.Attribute attrib)
        {
            // The attribute is ignored, and each call yields a list holding one new
            // AnimatorPlugin.
            IList<object> plugins = new List<object>();

            // MainUI
            plugins.Add(new AnimatorPlugin());
            
            // Return these plugins
            return plugins;
        }
    }
}
