/*
 * Wraps a Janus UIPanelGroup as a dock group that hosts several dock windows either as tabs or
 * tiled side by side. Construction runs Init, which assigns a fresh Guid, the name, default sizing
 * and drag/drop options inside a BeginInit/EndInit and SuspendLayout/ResumeLayout pair. GroupType
 * translates between the toolkit's PanelGroupStyle and the program's DockGroupType, and Dock
 * translates between DockPosition and the toolkit's dock state and style through ToolkitBridge.
 */
namespace PelvoTor.Gui.ToolkitWrappers
{
    using System;
    using System.Drawing;
    using Janus.Windows.UI.Dock;
    using System.Windows.Forms;
    using System.ComponentModel;
    using PelvoTor.Gui.Interface;
    using PelvoTor.Gui.Layout;
    using PelvoTor.Gui.Dock;
    using PelvoTor.Gui.Utilities;


    /// <summary>
    /// Janus implementation of DockGroupControl
    /// </summary>
    public class NWDockGroupControl : UIPanelGroup
    {

        #region Constructors

        /// <summary>
        /// Used by dockable windows which host tabbed, or side-by-side views
        /// </summary>
        /// <param name="name">the name of the dock group</param>
        public NWDockGroupControl(string name)
        {
            Init(name);
        }

        /// <summary>
        /// Common init method required by serialization and new construction
        /// </summary>
        /// <param name="name"></param>
        protected void Init(string name)
        {
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            // Each group gets a new Guid, so two groups built with the same name still have
            // distinct ids.
            Id = Guid.NewGuid();
            Name = name;

            GroupType = DockGroupType.Tabbed;
            Size = new Size(20, 20);
            FloatingSize = this.Size;
            AllowDrop = true;
            AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.True;
            AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.True;
            // A newly built group starts in the closed state.
            Closed = true;

            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Constructors

        #region ISolutionPanelGroup Members

        public DockGroupType GroupType
        {
            get
            {
                // The mapping crosses names: HorizontalTiles reads as Vertical and VerticalTiles
                // as Horizontal; any other style reads as Tabbed.
                switch (GroupStyle)
                {
                    case PanelGroupStyle.Tab:
                        return DockGroupType.Tabbed;
                    case PanelGroupStyle.HorizontalTiles:
                        return DockGroupType.Vertical;
                    case PanelGroupStyle.VerticalTiles:
                        return DockGroupType.Horizontal;
                    default:
                        return DockGroupType.Tabbed;
                }
            }
            set
            {
                // A value with no case here leaves GroupStyle unchanged.
                switch (value)
                {
                    case DockGroupType.Tabbed:
                        GroupStyle = PanelGroupStyle.Tab;
                        return;
                    case DockGroupType.Vertical:
                        GroupStyle = PanelGroupStyle.HorizontalTiles;
                        return;
                    case DockGroupType.Horizontal:
                        GroupStyle = PanelGroupStyle.VerticalTiles;
                        return;
                }
            }
        }

        public DockPosition Dock
        {
            get
            {
                // A floating group reports Floating whatever its DockStyle holds; otherwise the
                // dock style is mapped through ToolkitBridge.
                if (DockState == PanelDockState.Floating)
                    return DockPosition.Floating;
                else
                    return ToolkitBridge.GetPanelDockPos(DockStyle);
            }
            set
            {
                // Floating is applied by undocking the panel, leaving DockStyle untouched.
                if (value == DockPosition.Floating)
                {
                    UndockPanel();
                    return;
                }
                DockStyle = ToolkitBridge.GetPanelDockStyle(value);
            }
        }
        #endregion
    }
}
