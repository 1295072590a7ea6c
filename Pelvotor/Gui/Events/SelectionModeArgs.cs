using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument for a "Selection Mode" event.  This is a wrapper for the
    /// enumeration field  NWSelectionMode.
    /// </summary>
    ///
    /// <seealso cref="T:Autodesk.Pelvotor.Gui.Events.SelectionModeArgs" />
    ///
    /// <remarks>
    /// Used by some of the UI elements
    /// </remarks>
    public class SelectionModeArgs : EventArgs
    {
        /// <summary>
        /// The new selection mode value
        /// </summary>
        private NWSelectionMode m_selection_mode;

        /// <summary>
        /// Constructor for use by the "selection mode" event.
        /// </summary>
        ///
        /// <param name="newMode"> The new mode. </param>
        public SelectionModeArgs(NWSelectionMode newMode)
        {
            // Holds only the new selection mode; the previous one is not recorded.
            Mode = newMode;
        }

        /// <summary>
        /// Gets or sets the new selection mode value
        /// </summary>
        ///
        /// <value>  The new mode. </value>
        public NWSelectionMode Mode
        {
            get { return m_selection_mode; }
            // Writable; any NWSelectionMode value is accepted.
            set { m_selection_mode = value; }
        }
    }
}
