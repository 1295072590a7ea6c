using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Provides event data for the OverrideHelp event. 
    /// </summary>
    public class OverrideHelpArgs : EventArgs
    {
        /// <summary>
        /// Get or set the help file to be displayed for the command.
        /// </summary>
        public string HelpFile { get; set; }

        /// <summary>
        /// Get or set the help id within the help file for the command.
        /// </summary>
        public uint? HelpId { get; set; }

        /// <summary>
        /// Get or set the help URI to be displayed for this item.
        /// </summary>
        public Uri HelpURI { get; set; }
    }
}
