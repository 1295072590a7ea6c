/*
 * Presents plugins written against the older v0000 interfaces as their v0600 counterparts, so the
 * host can work with every plugin through the v0600 types. Each adapter stores the older object
 * and implements the newer interface explicitly, forwarding each member to the older member of the
 * same name. The command-handler, multi-command, dock-tool and command-layout adapters keep the
 * object in PluginAdapter and cast it back through a narrower PluginInterface. EventPluginAdapter
 * keeps its own field. Manager builds these adapters from objects returned by a plugin factory.
 */
using System;

namespace PelvoTor.core.utils.plugins.v0000
{
    /// <summary>
    /// Holds the older object behind the v0600 IPlugin interface; each subclass passes only its own
    /// narrower older interface to this constructor, which is why the casts in the subclasses'
    /// PluginInterface hold.
    /// </summary>
    public class PluginAdapter : api.v0600.IPlugin
    {
        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        private api.v0000.IPlugin m_iplugin;

        public PluginAdapter(api.v0000.IPlugin iPlugin)
        {
            m_iplugin = iPlugin;
        }

        public api.v0000.IPlugin PluginInterface
        {
            get
            {
                return m_iplugin;
            }
        }
    }

    /// <summary>
    /// Does not derive from PluginAdapter; it keeps the older event plugin in its own field and
    /// exposes it under the same property name.
    /// </summary>
    public class EventPluginAdapter : api.v0600.IEventPlugin
    {
        private api.v0000.IEventPlugin m_iplugin;

        public EventPluginAdapter(api.v0000.IEventPlugin iPlugin)
        {
            m_iplugin = iPlugin;
        }

        public api.v0000.IEventPlugin PluginInterface
        {
            get
            {
                return m_iplugin;
            }
        }

        /// <summary>
        /// The three lifecycle calls forward their arguments unchanged and add no checks or state
        /// of their own.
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

    /// <summary>
    /// Forwards each v0600 command-handler member to the wrapped older plugin; it adds no state
    /// beyond the base class.
    /// </summary>
    public class CommandHandlerPluginAdapter : PluginAdapter, api.v0600.ICommandHandlerPlugin
    {
        public CommandHandlerPluginAdapter(api.v0000.ICommandHandlerPlugin iPlugin)
            : base(iPlugin)
        {
        }

        /// <summary>
        /// new hides the base property with the narrower type, and the cast holds because the
        /// constructor accepts only an ICommandHandlerPlugin.
        /// </summary>
        public new api.v0000.ICommandHandlerPlugin PluginInterface
        {
            get
            {
                return (api.v0000.ICommandHandlerPlugin)base.PluginInterface;
            }
        }

        /// <summary>
        /// Members are implemented explicitly, so they are reachable only through the v0600
        /// interface; the public PluginInterface is the way to reach the wrapped object itself.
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
        /// The host's command is passed on as the older IGUICommand, which it implements too; the
        /// same is true of the other three handlers below.
        /// </summary>
        void api.v0600.ICommandHandlerPlugin.OnCmd(api.v0600.IGUICommand cmd)
        {
            // If a command does not implement the older IGUICommand, as yields null and the plugin
            // receives null instead of an exception being thrown.
            PluginInterface.OnCmd(cmd as api.v0000.IGUICommand);
        }

        void api.v0600.ICommandHandlerPlugin.OnUpdateCmd(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnUpdateCmd(cmd as api.v0000.IGUICommand);
        }

        void api.v0600.ICommandHandlerPlugin.OnPopup(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopup(cmd as api.v0000.IGUICommand);
        }

        void api.v0600.ICommandHandlerPlugin.OnPopupClosed(api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopupClosed(cmd as api.v0000.IGUICommand);
        }

        /// <summary>
        /// The status text is read from the plugin on every access; nothing is cached.
        /// </summary>
        string api.v0600.ICommandHandlerPlugin.InitialStatusText
        {
            get
            {
                return PluginInterface.InitialStatusText;
            }
        }
    }

    /// <summary>
    /// Adapts an older multi-command handler. Queries pass the command id straight through. The
    /// event handlers forward the id and the host's command as the older IGUICommand.
    /// </summary>
    public class MultiCommandHandlerPluginAdapter : PluginAdapter, api.v0600.IMultiCommandHandlerPlugin
    {
        public MultiCommandHandlerPluginAdapter(api.v0000.IMultiCommandHandlerPlugin iPlugin)
            : base(iPlugin)
        {
        }

        /// <summary>
        /// The cast holds for the same reason as in CommandHandlerPluginAdapter, since the
        /// constructor takes only an older multi-command handler.
        /// </summary>
        public new api.v0000.IMultiCommandHandlerPlugin PluginInterface
        {
            get
            {
                return (api.v0000.IMultiCommandHandlerPlugin)base.PluginInterface;
            }
        }

        /// <summary>
        /// The id reaches the older plugin unchanged, so the answer depends entirely on that
        /// plugin.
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
            // As in the single-command adapter, a command lacking the older interface arrives as
            // null alongside its id.
            PluginInterface.OnCmd(CmdId, cmd as api.v0000.IGUICommand);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnUpdateCmd(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnUpdateCmd(CmdId, cmd as api.v0000.IGUICommand);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnPopup(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopup(CmdId, cmd as api.v0000.IGUICommand);
        }

        void api.v0600.IMultiCommandHandlerPlugin.OnPopupClosed(string CmdId, api.v0600.IGUICommand cmd)
        {
            PluginInterface.OnPopupClosed(CmdId, cmd as api.v0000.IGUICommand);
        }
    }

    /// <summary>
    /// Every property asks the older plugin again on each read, so the host sees that plugin's
    /// current values.
    /// </summary>
    public class DockToolPluginAdapter : PluginAdapter, api.v0600.IDockToolPlugin
    {
        public DockToolPluginAdapter(api.v0000.IDockToolPlugin iPlugin)
            : base(iPlugin)
        {
        }

        public new api.v0000.IDockToolPlugin PluginInterface
        {
            get
            {
                return (api.v0000.IDockToolPlugin)base.PluginInterface;
            }
        }

        /// <summary>
        /// The Windows Forms control is returned as the plugin supplies it; this adapter neither
        /// creates nor owns it.
        /// </summary>
        System.Windows.Forms.Control api.v0600.IDockToolPlugin.Control
        {
            get
            {
                return PluginInterface.Control;
            }
        }

        /// <summary>
        /// The GUID is passed through as is, so the older plugin's own value is the one the host
        /// sees.
        /// </summary>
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
    /// Forwards the layout queries, whose per-command members take an index from the caller.
    /// </summary>
    public class CommandLayoutPluginAdapter : PluginAdapter, api.v0600.ICommandLayoutPlugin
    {
        public CommandLayoutPluginAdapter(api.v0000.ICommandLayoutPlugin iPlugin)
            : base(iPlugin)
        {
        }

        public new api.v0000.ICommandLayoutPlugin PluginInterface
        {
            get
            {
                return (api.v0000.ICommandLayoutPlugin)base.PluginInterface;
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
        /// The count is read from the plugin on every access, so it may change between reads if the
        /// plugin's does.
        /// </summary>
        int api.v0600.ICommandLayoutPlugin.CmdCount
        {
            get
            {
                return PluginInterface.CmdCount;
            }
        }

        /// <summary>
        /// ndx is passed through unchanged and is not checked against CmdCount here; the older
        /// plugin decides what an index outside its range returns.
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
