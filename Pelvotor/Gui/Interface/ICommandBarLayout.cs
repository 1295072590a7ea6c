using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Defines command bar.
    /// </summary>
    public interface ICommandBarLayout : ICommandContainerDefinition, ICommandStructureElement {
        /// <summary>
        /// Command bar title.
        /// </summary>
        string Title {
            // Title is display text only; lookups in CommandBarCollection use the inherited Id
            // instead.
            get; set;
        }

        /// <summary>
        /// docking position.
        /// </summary>
        DockPosition Dock {
            get;
            set;
        }

        /// <summary>
        /// docking row.
        /// </summary>
        int Row {
            get;
            set;
        }

        /// <summary>
        /// located.
        /// </summary>
        System.Drawing.Point Position {
            get;
            set;
        }

        /// <summary>
        /// floating size.
        /// </summary>
        System.Drawing.Size FloatSize {
            get;
            set;
        }

        /// <summary>
        /// Should it be visible?
        /// </summary>
        bool Visible {
            get;
            set;
        }

        /// <summary>
        /// A flag the Gui looks at to determine whether it can remove permanently
        /// from the interface hierarchy
        /// </summary>
        NWCommandType BarType {
            // Read-only: the kind of bar is fixed by the implementation and cannot be changed
            // through this interface.
            get;
        }
    }
}
