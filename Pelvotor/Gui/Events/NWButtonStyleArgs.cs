using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument for the &quot;Flat Style&quot; event.  This is a wrapper for the
    /// enumeration field <see cref="ButtonStyle" />.
    /// </summary>
    ///
    /// <seealso cref="T:Autodesk.Pelvotor.Gui.Events.NWButtonStyleArgs" />
    ///
    /// <remarks>
    /// Used by some of the UI elements.
    /// </remarks>
    public class NWButtonStyleArgs : EventArgs
    {
        /// <summary>
        /// The New Flat Style value
        /// </summary>
        private ButtonStyle m_style;


        /// <summary>
        /// Constructor for use by the "Flat Style" event.
        /// </summary>
        ///
        /// <param name="style"> The new flat button style. </param>
        public NWButtonStyleArgs(ButtonStyle style)
        {
            // Carries a single ButtonStyle value; there is no event type, so the event itself
            // identifies what changed.
            Style = style;
        }

        /// <summary>
        /// Gets or sets the New Flat Style value
        /// </summary>
        ///
        /// <value>  The New Flat Style value. </value>
        public ButtonStyle Style
        {
            get { return m_style; }
            // Writable, so a handler can alter the style seen by later handlers of the same event.
            set { m_style = value; }
        }
    }
}
