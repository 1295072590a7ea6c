namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Base class for Gui toolkit input events
    /// </summary>
    public abstract class NWInputArgs : EventArgs
    {
        /// <summary>
        /// Set by derived constructors or callers; it is never filled in here.
        /// </summary>
        private NWModifier m_modifiers;

        /// <summary>
        /// The kinds of modifier that might have been pressed at the time of the input event
        /// </summary>
        public NWModifier Modifiers
        {
            get { return m_modifiers; }
            set { m_modifiers = value; }
        }

        /// <summary>
        /// Protected so that only the mouse and key argument classes can be created.
        /// </summary>
        protected NWInputArgs()
        {
        }
    }
}
