using System;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// The action of a logical command is specified by passing it an 
    /// interface containing the specific aspects of the command.
    /// </summary>
    public interface ICommandProperties
    {
        #region Properties

        /// <summary>
        /// String that identifies the type of command (undefined if less
        /// general commands instantiate themselves with their ctor)
        /// </summary>
        String Id { get; set; }

        /// <summary>
        /// Text displayed within this command
        /// </summary>
        String Text { get; set; }

        /// <summary>
        /// Line appearing under a certain character for keyboard access
        /// </summary>
        Char Accelerator { get; set; }

        /// <summary>
        /// Uniquely-identified icon for this command, embedded within the DLL
        /// </summary>
        String Icon { get; set; }

        #endregion Properties
    }
}
