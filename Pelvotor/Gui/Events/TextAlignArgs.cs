using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Events
{
    /// <summary>
    /// Defines the event argument for a 'TextAlign' property modification.
    /// This is a wrapper for the enumeration AlignH.
    /// </summary>
    ///
    /// <remarks>
    /// Used by some of the UI elements
    /// </remarks>
    public class TextAlignArgs : EventArgs
    {
        /// <summary>
        /// Stored Alignment
        /// </summary>
        private AlignH m_alignment;

        /// <summary>
        /// Constructor, taking the new alignment
        /// </summary>
        ///
        /// <param name="newAlignment">
        /// The new alignment, as enumerated in AlignH.
        /// </param>
        public TextAlignArgs(AlignH newAlignment)
        {
            // Holds only the new horizontal alignment; the previous one is not recorded.
            TextAlignment = newAlignment;
        }

        /// <summary>
        /// Read/write access to the alignment
        /// </summary>
        public AlignH TextAlignment
        {
            get { return m_alignment; }
            // Writable; any AlignH value, defined or not, is accepted.
            set { m_alignment = value; }
        }
    }
}
