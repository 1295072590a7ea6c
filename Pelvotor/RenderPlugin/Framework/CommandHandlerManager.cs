/*
 * Maps string command ids to CommandHandler objects and answers execute, enabled, visible and
 * checked requests for them. One lazily created manager instance holds a dictionary from id to
 * handler. GetCommandHandler builds the handler for a known id on first request, caches it and
 * returns the cached one afterwards. Every public query looks up the handler the same way and
 * returns false for an unknown id. The manager also carries the shared IsRendering flag that the
 * render handlers read and write to coordinate starting, pausing, saving and closing a render.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.RenderPlugin.Framework
{
    /// <summary>
    /// Base for one command's behaviour: subclasses must supply execution and enablement, while
    /// visibility defaults to true and checked state to false unless overridden.
    /// </summary>
    public abstract class CommandHandler
    {
        public abstract bool OnCommand();

        public abstract bool IsCommandEnabled();

        public virtual bool IsCommandVisible()
        {
            return true;
        }

        public virtual bool IsCommandChecked()
        {
            return false;
        }
    }

    public class CommandHandlerManager
    {
        public CommandHandlerManager()
        {
            m_listCommandHandler = new Dictionary<string, CommandHandler>();
        }

        public CommandHandler ActiveCommand { get; private set; }

        /// <summary>
        /// Shared flag for whether a ray-trace session is in progress; handlers set it on start,
        /// clear it on stop or close, and gate the pause, save, close and quality commands on it.
        /// </summary>
        public bool IsRendering { get; set; }

        /// <summary>
        /// Created on first access and reused afterwards, so every handler that reads IsRendering
        /// through it sees the same flag; the getter never returns null.
        /// </summary>
        public static CommandHandlerManager Instance
        {
            get
            {
                if (m_commandhandler_manager == null)
                {
                    m_commandhandler_manager = new CommandHandlerManager();
                }
                return m_commandhandler_manager;
            }
        }

        /// <summary>
        /// Command ids accepted by GetCommandHandler; a string must match one of these exactly,
        /// since switch on string compares ordinally and case-sensitively.
        /// </summary>
        public const string MATERIAL_BROWSER_COMMAND = "Render_MaterialBrowser";
            
        public const string RENDER_ONLINE_COMMAND = "Render_Online";

        public const string RENDER_GALLERY_COMMAND = "Render_Gallery";

        public const string RAY_TRACE_COMMAND = "Render_RayTrace";

        public const string LOW_QUALITY_COMMAND = "Render_LowQuality";

        public const string MEDIUM_QUALITY_COMMAND = "Render_MediumQuality";
        
        public const string HIGH_QUALITY_COMMAND = "Render_HighQuality";

        public const string COFFEEBREAK_RENDER_COMMAND = "Render_CoffeeBreakQuality";

        public const string LUNCH_RENDER_COMMAND = "Render_LunchQuality";

        public const string OVERNIGHT_RENDER_COMMAND = "Render_OverNightQuality";
        
        public const string CUSTOM_QUALITY_COMMAND = "Render_CustomSetting";

        public const string RENDER_PAUSE_COMMAND = "Render_Pause";

        public const string RENDER_SAVE_COMMAND = "Render_Save";

        public const string RENDER_CLOSE_COMMAND = "Render_Close";

        /// <summary>
        /// Returns the handler's own result, or false when the id has no handler; the lookup
        /// creates and caches the handler if this is its first use.
        /// </summary>
        public bool OnExecuteCommand(string commandId)
        {
            if (m_listCommandHandler == null)
            {
                return false;
            }
            CommandHandler handler = GetCommandHandler(commandId);
            if (handler == null)
            {
                return false;
            }
            return handler.OnCommand();
        }

        /// <summary>
        /// As in OnExecuteCommand, an unknown id yields false here and in the visible and checked
        /// queries, so such a command reports disabled, hidden and unchecked.
        /// </summary>
        public bool IsCommandEnabled(string commandId)
        {
            if (m_listCommandHandler == null)
            {
                return false;
            }
            CommandHandler handler = GetCommandHandler(commandId);
            if (handler == null)
            {
                return false;
            }
            return handler.IsCommandEnabled();
        }

        public bool IsCommandVisible(string commandId)
        {
            if (m_listCommandHandler == null)
            {
                return false;
            }
            CommandHandler handler = GetCommandHandler(commandId);
            if (handler == null)
            {
                return false;
            }
            return handler.IsCommandVisible();
        }

        public bool IsCommandChecked(string commandId)
        {
            if (m_listCommandHandler == null)
            {
                return false;
            }
            CommandHandler handler = GetCommandHandler(commandId);
            if (handler == null)
            {
                return false;
            }
            return handler.IsCommandChecked();
        }

        /// <summary>
        /// Returns the cached handler when present; otherwise builds one from the switch and caches
        /// it, so each known id gets one handler for the manager's lifetime and its constructor
        /// runs once. An unknown id returns null and is not cached, so the switch runs again on
        /// each later request. A null id makes Dictionary.ContainsKey throw ArgumentNullException.
        /// </summary>
        private CommandHandler GetCommandHandler(string commandId)
        {
            if (m_listCommandHandler.ContainsKey(commandId))
            {
                return m_listCommandHandler[commandId];
            }

            CommandHandler hander = null;

            switch (commandId)
            {
                case MATERIAL_BROWSER_COMMAND:
                    hander = new MaterialBrowserCommandHandler();
                    break;
                case RENDER_ONLINE_COMMAND:
                    hander = new RenderOnlineCommandHandler();
                    break;
                case RENDER_GALLERY_COMMAND:
                    hander = new RenderGalleryCommandHandler();
                    break;
                case RAY_TRACE_COMMAND:
                    hander = new RayTraceCommandHandler();
                    break;
                case LOW_QUALITY_COMMAND:
                    hander = new LowQualityCommandHandler();
                    break;
                case MEDIUM_QUALITY_COMMAND:
                    hander = new MediumQualityCommandHandler();
                    break;
                case HIGH_QUALITY_COMMAND:
                    hander = new HighQualityCommandHandler();
                    break;
                case COFFEEBREAK_RENDER_COMMAND:
                    hander = new CoffeeBreakRenderCommandHandler();
                    break;
                case LUNCH_RENDER_COMMAND:
                    hander = new LunchRenderCommandHandler();
                    break;
                case OVERNIGHT_RENDER_COMMAND:
                    hander = new OverNightRenderCommandHandler();
                    break;
                case CUSTOM_QUALITY_COMMAND:
                    hander = new CustomQualityCommandHandler();
                    break;
                case RENDER_PAUSE_COMMAND:
                    hander = new RenderPauseCommandHandler();
                    break;
                case RENDER_SAVE_COMMAND:
                    hander = new RenderSaveCommandHandler();
                    break;
                case RENDER_CLOSE_COMMAND:
                    hander = new RenderCloseCommandHandler();
                    break;
                default:
                    break;
            }

            // Caching only non-null results keeps the dictionary limited to real handlers for
            // known ids.
            if (hander != null)
            {
                m_listCommandHandler[commandId] = hander;
            }

            return hander;

        }


        /// <summary>
        /// Id-to-handler cache filled lazily by GetCommandHandler, holding at most one entry for
        /// each of the fourteen command constants.
        /// </summary>
        private Dictionary<string, CommandHandler> m_listCommandHandler;

        private static CommandHandlerManager m_commandhandler_manager;
    }
}
