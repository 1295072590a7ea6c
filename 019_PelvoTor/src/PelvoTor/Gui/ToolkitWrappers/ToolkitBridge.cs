namespace PelvoTor.Gui.ToolkitWrappers {
    using PelvoTor.Gui.Interface;
    using Janus.Windows.UI.Dock;
    using Janus.Windows.UI;

    /// <summary>
    /// Converts between the interface's dock and drop-down enums and the toolkit's; each pair of
    /// methods is meant to round-trip the values it lists.
    /// </summary>
    public abstract class ToolkitBridge {
        /// <summary>
        /// Fill maps to DockPosition.Default; any style not listed yields DockPosition.None.
        /// </summary>
        public static DockPosition GetPanelDockPos(PanelDockStyle dockStyle) {
            switch (dockStyle) {
                case PanelDockStyle.Bottom: { return DockPosition.Bottom; }
                case PanelDockStyle.Left: { return DockPosition.Left; }
                case PanelDockStyle.Right: { return DockPosition.Right; }
                case PanelDockStyle.Top: { return DockPosition.Top; }
                case PanelDockStyle.Fill: { return DockPosition.Default; }
            }

            return DockPosition.None;
        }

        /// <summary>
        /// Default maps back to Fill; None or any unlisted position falls back to Left, so None
        /// does not round-trip.
        /// </summary>
        public static PanelDockStyle GetPanelDockStyle(DockPosition dockPos) {
            switch (dockPos) {
                case DockPosition.Bottom: { return PanelDockStyle.Bottom; }
                case DockPosition.Left: { return PanelDockStyle.Left; }
                case DockPosition.Right: { return PanelDockStyle.Right; }
                case DockPosition.Top: { return PanelDockStyle.Top; }
                case DockPosition.Default: { return PanelDockStyle.Fill; }
            }

            return PanelDockStyle.Left;
        }

        /// <summary>
        /// Unlisted styles yield the enum's zero value rather than an explicit choice.
        /// </summary>
        public static DropDownAnimation GetDropDownAnimation(NWDropDownStyle style) {
            switch (style) {
                case NWDropDownStyle.None: { return DropDownAnimation.None; }
                case NWDropDownStyle.AnimatedFromTop: { return DropDownAnimation.AnimateFromTop; }
                case NWDropDownStyle.AnimatedFromLeft: { return DropDownAnimation.AnimateFromLeft; }
                case NWDropDownStyle.AnimatedFromRight: { return DropDownAnimation.AnimateFromRight; }
                case NWDropDownStyle.AnimatedFromBottom: { return DropDownAnimation.AnimateFromBottom; }
                case NWDropDownStyle.RollFromTop: { return DropDownAnimation.RollFromTop; }
            }

            return default(DropDownAnimation);
        }

        /// <summary>
        /// Unlisted animations fall back to None.
        /// </summary>
        public static NWDropDownStyle GetDropDownStyle(DropDownAnimation anim) {
            switch (anim) {
                case DropDownAnimation.None: { return NWDropDownStyle.None; }
                case DropDownAnimation.AnimateFromTop: { return NWDropDownStyle.AnimatedFromTop; }
                case DropDownAnimation.AnimateFromLeft: { return NWDropDownStyle.AnimatedFromLeft; }
                case DropDownAnimation.AnimateFromRight: { return NWDropDownStyle.AnimatedFromRight; }
                case DropDownAnimation.AnimateFromBottom: { return NWDropDownStyle.AnimatedFromBottom; }
                case DropDownAnimation.RollFromTop: { return NWDropDownStyle.RollFromTop; }
            }

            return NWDropDownStyle.None;
        }
    }
}
