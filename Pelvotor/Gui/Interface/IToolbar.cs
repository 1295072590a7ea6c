using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Defines toolbar.
    /// </summary>
    public interface IToolbar : ICommandContainer {
        /// <summary>
        /// docking position.
        /// </summary>
        DockPosition Dock {
            // Dock here is the live toolbar's position, separate from the saved
            // ICommandBarLayout.Dock.
            get;
            set;
        }

        /// <summary>
        /// Finds the  <see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand">IToolbarCommand</see> object at a given point.
        /// </summary>
        /// <param name="p">Point to look at.</param>
        /// <returns><see cref="Autodesk.Pelvotor.Gui.Interface.IToolbarCommand">IToolbarCommand</see> object found.</returns>
        IToolbarCommand CommandAt(Point p);
    }
}
