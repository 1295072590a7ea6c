namespace PelvoTor.Gui.Events
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Event arguments for an event signalling a change in colour
    /// </summary>
    public class ColorChangeArgs : EventArgs
    {
        /// <summary>
        /// Handler includes the sender, which lets one handler serve several colour sources.
        /// </summary>
        public delegate void Handler(object sender, ColorChangeArgs e);

        /// <summary>
        /// Color is a value type, so an unset colour reads as Color.Empty, not null.
        /// </summary>
        private Color m_color;

        /// <summary>
        /// Set up event arguments for colour change event
        /// </summary>
        /// <param name="color"></param>
        public ColorChangeArgs(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// New colour value of the event
        /// </summary>
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

    }
}
