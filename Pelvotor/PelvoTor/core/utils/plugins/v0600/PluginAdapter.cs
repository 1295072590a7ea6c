/*
 * Wraps plugins that already implement the v0600 interfaces in adapters of the same shape as the
 * v0000 ones, so Manager builds every Plugin entry the same way for both versions. Each adapter
 * stores the plugin and explicitly implements the same v0600 interface, forwarding every call and
 * argument, including the IGUICommand, unchanged. The command, multi-command, dock-tool and layout
 * adapters keep the plugin in PluginAdapter and get their interface back by casting, while
 * EventPluginAdapter keeps its own field.
 */
using System;

namespace PelvoTor.core.utils.plugins.v0600
{
    /// <summary>
    /// Stores the plugin for the subclasses; each passes only its own v0600 interface here, which
    /// is why their casts back hold.
    /// </summary>
    public class PluginAdapter : api.v0600.IPlugin
    {
        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        private api.v0600.IPlugin m_iplugin;

        public PluginAdapter(api.v0600.IPlugin iPlugin)
        {
            m_iplugin = iPlugin;
        }

        public api.v0600.IPlugin PluginInterface
        {
            get
            {
                return m_iplugin;
            }
        }
    }

    /// <summary>
    /// Kept apart from PluginAdapter with its own field, as in the v0000 set, so both versions are
    /// handled the same way.
    /// </summary>
    public class EventPluginAdapter : api.v0600.IEventPlugin
    {
        private api.v0600.IEventPlugin m_iplugin;

        public EventPluginAdapter(api.v0600.IEventPlugin iPlugin)
        {
            m_iplugin = iPlugin;
        }

        public api.v0600.IEventPlugin PluginInterface
        {
            get
            {
                return m_iplugin;
            }
        }

        /// <summary>
        /// The lifecycle calls go straight to the wrapped plugin with the same arguments.
        /// </summary>
        void api.v0600.IEventPlugin.Initialise(string locale, string prefix)
        {
            PluginInterface.Initialise(locale, prefix);
        }

        void api.v0600.IEventPlugin.AppInitialised()
        {
            PluginInterface.AppInitialised();
        }

        void api.v0600.IEventPlugin.AppTerminating()
        {
            PluginInterface.AppTerminating();
        }
    }

    public class CommandHandlerPluginAdapter : PluginAdapter, api.v0600.ICommandHandlerPlugin
    {
        public CommandHandlerPluginAdapter(api.v0600.ICommandHandlerPlugin iPlugin)
            : base(iPlugin)
        {
        }

        /// <summary>
        /// new hides the base property with the narrower type, and the cast holds because the
        /// constructor accepts only an ICommandHandlerPlugin.
        /// </summary>
        public new api.v0600.ICommandHandlerPlugin PluginInterface
        {
            get
            {
                return (api.v0600.ICommandHandlerPlugin)base.PluginInterface;
            }
        }

        /// <summary>
        /// Members are implemented explicitly, so they are reachable only through the interface,
        /// just as on the older adapters.
        /// </summary>
        string api.v0600.ICommandHandlerPlugin.CmdId
        {
            get
            {
                return PluginInterface.CmdId;
            }
        }

        string api.v0600.ICommandHandlerPlugin.InitialText
        {
            get
            {
                return PluginInterface.InitialText;
            }
        }

        /// <summary>
        /// No conversion is needed because both sides use the v0600 IGUICommand; a null command
        /// arrives as null.
        /// </summary>
        void api.v0600.ICommandHandlerPlugin.OnCmd(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnCmd(cmd);
        }

        void api.v0600.ICommandHandlerPlugin.OnUpdateCmd(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnUpdateCmd(cmd);
        }

        void api.v0600.ICommandHandlerPlugin.OnPopup(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopup(cmd);
        }

        void api.v0600.ICommandHandlerPlugin.OnPopupClosed(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopupClosed(cmd);
        }

        string api.v0600.ICommandHandlerPlugin.InitialStatusText
        {
            get
            {
                return PluginInterface.InitialStatusText;
            }
        }
    }

    /// <summary>
    /// Forwards each multi-command member with the same id and command, adding no state of its own.
    /// </summary>
    public class MultiCommandHandlerPluginAdapter : PluginAdapter, api.v0600.IMultiCommandHandlerPlugin
    {
        public MultiCommandHandlerPluginAdapter(api.v0600.IMultiCommandHandlerPlugin iPlugin)
            : base(iPlugin)
        {
        }

        /// <summary>
        /// The cast holds because the constructor accepts only an IMultiCommandHandlerPlugin.
        /// </summary>
        public new api.v0600.IMultiCommandHandlerPlugin PluginInterface
        {
            get
            {
                return (api.v0600.IMultiCommandHandlerPlugin)base.PluginInterface;
            }
        }

        /// <summary>
        /// The answer comes entirely from the wrapped plugin, since the id is passed unchanged.
        /// </summary>
        bool api.v0600.IMultiCommandHandlerPlugin.Handles(string CmdId)
        {
            return PluginInterface.Handles(CmdId);
        }

        string api.v0600.IMultiCommandHandlerPlugin.InitialText(string CmdId)
        {
            return PluginInterface.InitialText(CmdId);
        }

        string api.v0600.IMultiCommandHandlerPlugin.InitialStatusText(string CmdId)
        {
            return PluginInterface.InitialStatusText(CmdId);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnCmd(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnCmd(CmdId, cmd);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnUpdateCmd(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnUpdateCmd(CmdId, cmd);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnPopup(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopup(CmdId, cmd);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnPopupClosed(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopupClosed(CmdId, cmd);
        }
    }

    /// <summary>
    /// Every property asks the plugin again on each read, so values are never cached here.
    /// </summary>
    public class DockToolPluginAdapter : PluginAdapter, api.v0600.IDockToolPlugin
    {
        public DockToolPluginAdapter(api.v0600.IDockToolPlugin iPlugin)
            : base(iPlugin)
        {
        }

        public new api.v0600.IDockToolPlugin PluginInterface
        {
            get
            {
                return (api.v0600.IDockToolPlugin)base.PluginInterface;
            }
        }

        /// <summary>
        /// The control is returned as the plugin supplies it; this adapter neither creates nor owns
        /// it.
        /// </summary>
        System.Windows.Forms.Control api.v0600.IDockToolPlugin.Control
        {
            get
            {
                return PluginInterface.Control;
            }
        }

        Guid api.v0600.IDockToolPlugin.GUID
        {
            get
            {
                return PluginInterface.GUID;
            }
        }

        string api.v0600.IDockToolPlugin.Title
        {
            get
            {
                return PluginInterface.Title;
            }
        }

        string api.v0600.IDockToolPlugin.Icon
        {
            get
            {
                return PluginInterface.Icon;
            }
        }

        string api.v0600.IDockToolPlugin.HelpFile
        {
            get
            {
                return PluginInterface.HelpFile;
            }
        }

        string api.v0600.IDockToolPlugin.HelpID
        {
            get
            {
                return PluginInterface.HelpID;
            }
        }

        bool api.v0600.IDockToolPlugin.ShowOnToolbar
        {
            get
            {
                return PluginInterface.ShowOnToolbar;
            }
        }

        bool api.v0600.IDockToolPlugin.AutoScroll
        {
            get
            {
                return PluginInterface.AutoScroll;
            }
        }
    }

    /// <summary>
    /// Forwards the layout queries, including the per-command members that take an index from the
    /// caller.
    /// </summary>
    public class CommandLayoutPluginAdapter : PluginAdapter, api.v0600.ICommandLayoutPlugin
    {
        public CommandLayoutPluginAdapter(api.v0600.ICommandLayoutPlugin iPlugin)
            : base(iPlugin)
        {
        }

        public new api.v0600.ICommandLayoutPlugin PluginInterface
        {
            get
            {
                return (api.v0600.ICommandLayoutPlugin)base.PluginInterface;
            }
        }

        string api.v0600.ICommandLayoutPlugin.LayoutFile
        {
            get
            {
                return PluginInterface.LayoutFile;
            }
        }

        string api.v0600.ICommandLayoutPlugin.HelpFile
        {
            get
            {
                return PluginInterface.HelpFile;
            }
        }

        /// <summary>
        /// The count is read from the plugin each time it is asked for.
        /// </summary>
        int api.v0600.ICommandLayoutPlugin.CmdCount
        {
            get
            {
                return PluginInterface.CmdCount;
            }
        }

        /// <summary>
        /// ndx is passed through unchanged and is not checked against CmdCount here; the plugin
        /// decides what happens outside its range.
        /// </summary>
        string api.v0600.ICommandLayoutPlugin.CmdId(int ndx)
        {
            return PluginInterface.CmdId(ndx);
        }

        string api.v0600.ICommandLayoutPlugin.ParentCmdId(int ndx)
        {
            return PluginInterface.ParentCmdId(ndx);
        }

        string api.v0600.ICommandLayoutPlugin.Category(int ndx)
        {
            return PluginInterface.Category(ndx);
        }

        string api.v0600.ICommandLayoutPlugin.HelpID(int ndx)
        {
            return PluginInterface.HelpID(ndx);
        }
    }

}
