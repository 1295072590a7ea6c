using System;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// Initialization Class used for adding a new command for a statusbar.
    /// </summary>
    public struct CustomCommandProperties
    {
        /// <summary>
        /// A string to identify the command
        /// </summary>
        public String Id;

        /// <summary>
        /// The button text
        /// </summary>
        public String Text;

        /// <summary>
        /// NWCommandStyle command button look
        /// </summary>
        public NWCommandStyle Style;
    }
}
