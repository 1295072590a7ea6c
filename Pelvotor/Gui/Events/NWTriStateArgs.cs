using System;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument for a &quot;TriState&quot; event.  This is a wrapper for
    /// the TriState property.
    /// </summary>
    ///
    /// <seealso cref="T:Autodesk.Pelvotor.Gui.Events.NWTriStateArgs" />
    ///
    /// <remarks>
    /// Used by some of the UI elements
    /// </remarks>
    public class NWTriStateArgs : EventArgs
    {
        /// <summary>
        /// The New TriState property value
        /// </summary>
        private bool m_tristate;

        /// <summary>
        /// Constructor for use by the "TriState" event.
        /// </summary>
        ///
        /// <param name="isTriState"> True if this object is tri state. </param>
        public NWTriStateArgs(bool isTriState)
        {
            // This flag says whether the control supports a third state, not the current check
            // state itself.
            TriState = isTriState;
        }

        /// <summary>
        /// Gets or sets the New TriState property value
        /// </summary>
        ///
        /// <value>  True if tri state, false if not. </value>
        public bool TriState
        {
            get { return m_tristate; }
            // Writable so handlers may alter the flag for later handlers.
            set { m_tristate = value; }
        }
    }
}
