namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Event arguments for Focus events
    /// </summary>
    /// <remarks>
    /// Focus indicates whether the focus has been gained (as opposed to lost)
    /// </remarks>
    public class NWFocusArgs : EventArgs
    {
        private bool m_focus;

        /// <summary>
        /// True when focus is gained and false when it is lost; both come through the same event.
        /// </summary>
        public NWFocusArgs(bool hasFocus)
        {
            Focus = hasFocus;
        }

        /// <summary>
        /// True for Focus Gain events, false otherwise
        /// </summary>
        public bool Focus
        {
            get { return m_focus; }
            set { m_focus = value; }
        }
    }

}
