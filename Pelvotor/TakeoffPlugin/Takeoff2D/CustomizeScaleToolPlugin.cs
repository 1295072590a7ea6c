/*
 * Forwards this tool's mouse, key and context-menu events, and its overlay drawing, to one
 * Takeoff2DToolHandle chosen by markup mode. SetMarkupMode exits the old handle before it begins
 * the new one. Each event first re-initializes the shared Takeoff2DDrawOptions singleton for the
 * view, then goes through HandleToolEvent, which requests an overlay redraw when the handle marks
 * its overlay dirty. Two static lookups find the plugin in the application's plugin registry: one
 * loads it by id, the other returns whatever loaded plugin is the main document's active custom
 * tool. The main Render pass draws nothing.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    [PluginAttribute("CustomizeScaleTool", "Pelvotor", DisplayName = "CustomizeScaleTool")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicenseAttribute("YOUR_PLUGIN_LICENSE_KEY")]
    public class CustomizeScaleToolPlugin : ToolPlugin
    {
        /// <summary>
        /// Handle that receives events and draws. It is null when no mode has been set, or when
        /// GetTakeoffToolHandle returned null for the current mode.
        /// </summary>
        private Takeoff2DToolHandle m_tool_handle;

        /// <summary>
        /// Mode last passed to SetMarkupMode. It is recorded even when no handle was found for that
        /// mode, and it is what makes a repeated call with the same mode a no-op.
        /// </summary>
        private MarkupToolMode m_current_model;

        /// <summary>
        /// The id joins the two strings of the PluginAttribute above. LoadPlugin is called on each
        /// call, and null is returned when the loaded plugin is not this class.
        /// </summary>
        public static CustomizeScaleToolPlugin GetCustomizeScaleToolPlugin()
        {
            var pluginRecord = (ToolPluginRecord)Application.Plugins.FindPlugin("CustomizeScaleTool.Pelvotor");
            var plugin = pluginRecord.LoadPlugin();
            if (plugin is CustomizeScaleToolPlugin)
                return plugin as CustomizeScaleToolPlugin;
            else
                return null;
        }

        /// <summary>
        /// Unlike GetCustomizeScaleToolPlugin, this loads nothing; it reads LoadedPlugin. It
        /// returns null when the document tool is not a custom plugin, when the id is empty, or
        /// when the record is not a ToolPluginRecord. The result can be any tool plugin, so callers
        /// cast it with "as".
        /// </summary>
        public static ToolPlugin GetCurrentDocumentToolPlugin()
        {
            if (Autodesk.Pelvotor.Api.Application.MainDocument.Tool.Value == Autodesk.Pelvotor.Api.Tool.CustomToolPlugin)
            {
                // get the current tool plugin that has been activate in api
                var pluginId = Autodesk.Pelvotor.Api.Application.MainDocument.Tool.CustomToolPluginId;
                if (!string.IsNullOrEmpty(pluginId))
                {
                    var pluginRecord = Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin(pluginId) as ToolPluginRecord;
                    if (pluginRecord != null)
                    {
                        return pluginRecord.LoadedPlugin;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Same mode returns at once, so complete and switchReason are ignored in that case.
        /// Otherwise the old handle gets ExitHandle(complete) before the new one gets
        /// BeginToolHandle(switchReason). Example: going from mode A to mode B exits A, resets the
        /// mode to None, then begins B's handle and stores B.
        /// </summary>
        public void SetMarkupMode(MarkupToolMode mode, bool complete = false, SwitchToolReason switchReason = SwitchToolReason.Others)
        {
            if (mode == m_current_model)
            {
                return;
            }

            if (m_tool_handle != null)
            {
                m_tool_handle.ExitHandle(complete);
                m_tool_handle = null;
                // Keeps the mode at None, matching the null handle, if fetching the new handle
                // throws before the mode is stored.
                m_current_model = MarkupToolMode.None;
            }

            m_tool_handle = Takeoff2DToolHandle.GetTakeoffToolHandle(mode);
            if (m_tool_handle != null)
            {
                m_tool_handle.BeginToolHandle(switchReason);
            }
            m_current_model = mode;
        }

        public Takeoff2DToolHandle GetToolHandle()
        {
            return m_tool_handle;
        }

        public MarkupToolMode GetMarkupMode()
        {
            return m_current_model;
        }

        public override Autodesk.Pelvotor.Api.Cursor GetCursor(View view, KeyModifiers modifier)
        {
            if (m_tool_handle != null)
                return m_tool_handle.GetCursor(view, modifier);
            return Autodesk.Pelvotor.Api.Cursor.Default;
        }

        /// <summary>
        /// Runs func only for an existing, enabled handle; otherwise it reports the event as not
        /// consumed. The dirty flag is cleared after requesting a delayed overlay redraw, so each
        /// change asks for one redraw.
        /// </summary>
        private bool HandleToolEvent(Autodesk.Pelvotor.Api.View view, System.Func<Takeoff2DToolHandle, bool> func)
        {
            if (m_tool_handle != null && m_tool_handle.IsEnabled)
            {
                var consumed = func(m_tool_handle);
                if (m_tool_handle.OverlayDirty)
                {
                    view.RequestDelayedRedraw(ViewRedrawRequests.OverlayRender);
                    m_tool_handle.OverlayDirty = false;
                }
                return consumed;
            }
            return false;
        }

        public override bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            // Re-initialized from this view before every forwarded event, because handles and
            // markups read its values, such as MaxTolerancePixelSize in hit tests.
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.MouseDown(view, modifiers, button, x, y, timeOffset));
        }

        public override bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.MouseUp(view, modifiers, button, x, y, timeOffset));
        }

        public override bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.MouseMove(view, modifiers, x, y, timeOffset));
        }

        public override bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.MouseDrag(view, modifiers, x, y, timeOffset));
        }

        public override bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.KeyDown(view, modifier, key, timeOffset));
        }

        public override bool KeyUp(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.KeyUp(view, modifier, key, timeOffset));
        }

        public override bool ContextMenu(View view, int x, int y)
        {
            Takeoff2DDrawOptions.instance.Initialize(view);
            return HandleToolEvent(view, t => t.ContextMenu(view, x, y));
        }

        public override void OverlayRender(View view, Graphics graphics)
        {
            // TakeoffRenderPlugin also calls this when the tool is not the active document tool
            // but still has a markup mode.
            ITakeoffGraphics takeoffGraphics = new TakeoffGraphics(graphics, view);
            Takeoff2DDrawOptions.instance.Initialize(view);
            // draw the points of current drawing takeoff2d
            if (m_tool_handle != null)
            {
                takeoffGraphics.BeginGL();
                m_tool_handle.Render(takeoffGraphics);
                takeoffGraphics.EndGL();
            }
        }

        public override void Render(View view, Graphics graphics)
        {
        }
    }
}
