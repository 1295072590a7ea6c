/*
 * Event arguments carrying a ButtonStyle value set in the constructor and kept in a writable
 * property.
 */
namespace PelvoTor.Gui.Events
{
    using System;
    using PelvoTor.Gui.Interface;

    public class NWButtonStyleArgs : EventArgs
    {
        private ButtonStyle m_style;

        public NWButtonStyleArgs(ButtonStyle style)
        {
            Style = style;
        }

        public ButtonStyle Style
        {
            get { return m_style; }
            set { m_style = value; }
        }
    }
}
