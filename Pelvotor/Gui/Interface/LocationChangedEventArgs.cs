using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a new screen location.
    /// </summary>
    public class LocationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// </summary>
        /// <param name="location">The new screen location.</param>
        public LocationChangedEventArgs(System.Drawing.Point location) { Location = location; }

        /// <summary>
        /// The new screen location.
        /// </summary>
        public System.Drawing.Point Location { get;}

    }
}
