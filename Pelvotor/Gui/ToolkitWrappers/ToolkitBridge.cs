/*
 * Converts between the application's PanelDockStyle and NWDropDownStyle enums and the Janus
 * DockPosition and DropDownAnimation enums, in both directions. Each method maps matching names
 * one to one. A value without a match falls back to a fixed result, and the fallbacks differ by
 * direction, so a round trip does not always return the value it started from.
 */
namespace Autodesk.Pelvotor.Gui.ToolkitWrappers {
    using Autodesk.Pelvotor.Gui.Interface;
    using Janus.Windows.UI.Dock;
    using Janus.Windows.UI;

    public abstract class ToolkitBridge {
        public static DockPosition GetPanelDockPos(PanelDockStyle dockStyle) {
            switch (dockStyle) {
                case PanelDockStyle.Bottom: { return DockPosition.Bottom; }
                case PanelDockStyle.Left: { return DockPosition.Left; }
                case PanelDockStyle.Right: { return DockPosition.Right; }
                case PanelDockStyle.Top: { return DockPosition.Top; }
                case PanelDockStyle.Fill: { return DockPosition.Fill; }
            }

            // Any style other than the five named ones leaves the Janus panel undocked.
            return DockPosition.None;
        }

        public static PanelDockStyle GetPanelDockStyle(DockPosition dockPos) {
            switch (dockPos) {
                case DockPosition.Bottom: { return PanelDockStyle.Bottom; }
                case DockPosition.Left: { return PanelDockStyle.Left; }
                case DockPosition.Right: { return PanelDockStyle.Right; }
                case DockPosition.Top: { return PanelDockStyle.Top; }
                case DockPosition.Fill: { return PanelDockStyle.Fill; }
            }

            // Any other position, DockPosition.None included, falls back to Left. So
            // GetPanelDockPos(GetPanelDockStyle(DockPosition.None)) yields Left rather than None.
            return PanelDockStyle.Left;
        }

        public static DropDownAnimation GetDropDownAnimation(NWDropDownStyle style) {
            switch (style) {
                case NWDropDownStyle.None: { return DropDownAnimation.None; }
                case NWDropDownStyle.Unfold: { return DropDownAnimation.Unfold; }
                case NWDropDownStyle.Slide: { return DropDownAnimation.Slide; }
                case NWDropDownStyle.Fade: { return DropDownAnimation.Fade; }
                case NWDropDownStyle.Random: { return DropDownAnimation.Random; }
            }

            // An unlisted style gives the zero value of DropDownAnimation rather than a named
            // member.
            return default(DropDownAnimation);
        }

        public static NWDropDownStyle GetDropDownStyle(DropDownAnimation anim) {
            switch (anim) {
                case DropDownAnimation.None: { return NWDropDownStyle.None; }
                case DropDownAnimation.Unfold: { return NWDropDownStyle.Unfold; }
                case DropDownAnimation.Slide: { return NWDropDownStyle.Slide; }
                case DropDownAnimation.Fade: { return NWDropDownStyle.Fade; }
                case DropDownAnimation.Random: { return NWDropDownStyle.Random; }
            }

            // An unlisted animation maps to None.
            return NWDropDownStyle.None;
        }
    }
}
