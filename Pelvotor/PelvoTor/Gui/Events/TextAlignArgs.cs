/*
 * Event arguments carrying a new AlignH value, set by the constructor and exposed through the
 * read-write TextAlignment property.
 */
namespace PelvoTor.Gui.Events
{
    using System;
    using PelvoTor.Gui.Interface;

    public class TextAlignArgs : EventArgs
    {
        private AlignH m_alignment;

        public TextAlignArgs(AlignH newAlignment)
        {
            TextAlignment = newAlignment;
        }

        public AlignH TextAlignment
        {
            get { return m_alignment; }
            set { m_alignment = value; }
        }
    }
}
