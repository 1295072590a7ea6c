using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument that captures the position of the window. This is a wrapper for
    /// the enumeration field <see cref="DockPosition" />.
    ///
    /// </summary>
    /// <remarks>
    /// Used by some of the UI elements.
    /// </remarks>
    public class PositionChangedArgs : EventArgs
    {
        /// <summary>
        /// Store the position
        /// </summary>
        private DockPosition m_position;

        /// <summary>
        /// Constructor, taking the new position
        /// </summary>
        /// <param name="newPosition">The new position, as enumerated in DockPosition.</param>
        public PositionChangedArgs(DockPosition newPosition)
        {
            // Holds only the new position; the previous position is not carried, so handlers
            // cannot compare old with new from these arguments.
            Position = newPosition;
        }

        /// <summary>
        /// Read/write access to the position
        /// </summary>
        public DockPosition Position
        {
            get { return m_position; }
            // Writable, so handlers can change the position seen by later handlers.
            set { m_position = value; }
        }
    }
}
