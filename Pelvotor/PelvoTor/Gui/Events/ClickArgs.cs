namespace PelvoTor.Gui.Events
{
    using System;

    /// <summary>
    /// Event arguments for click events
    /// </summary>
    public class ClickArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; only the fact that a click happened is reported.
        /// </summary>
        public ClickArgs()
        {
        }
    }
}
