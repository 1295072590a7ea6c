// Plug-in host stand-in: Autodesk.Pelvotor.Api.Plugins.ToolPlugin, a plug-in that takes a view's input
// while it is the document's tool, and draws in that view. Every callback answers "not handled" unless the
// tool overrides it.
namespace Autodesk.Pelvotor.Api.Plugins
{
    public abstract class ToolPlugin : Plugin
    {
        public virtual Cursor GetCursor(View view, KeyModifiers modifier)
        {
            return Cursor.Default;
        }

        public virtual bool MouseDown(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseUp(View view, KeyModifiers modifiers, ushort button, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseMove(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseDrag(View view, KeyModifiers modifiers, int x, int y, double timeOffset)
        {
            return false;
        }

        public virtual bool MouseLeave(View view, double timeOffset)
        {
            return false;
        }

        public virtual bool KeyDown(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            return false;
        }

        public virtual bool KeyUp(View view, KeyModifiers modifier, ushort key, double timeOffset)
        {
            return false;
        }

        public virtual bool ContextMenu(View view, int x, int y)
        {
            return false;
        }

        public virtual void Render(View view, Graphics graphics)
        {
        }

        public virtual void OverlayRender(View view, Graphics graphics)
        {
        }

        public virtual HelpIdResult GetHelpIdForHighlight(View view)
        {
            return new HelpIdResult();
        }
    }
}
