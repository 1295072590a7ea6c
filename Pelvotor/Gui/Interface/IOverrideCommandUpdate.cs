using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Allows custom commands to override.
    /// </summary>
    public interface IOverrideCommandUpdate {
        /// <summary>
        /// Update the commands. 
        /// </summary>
        /// <param name="commands"><see cref="System.Collections.IList"/> list of <see cref="IToolbarCommand"/> object containing commands to be updated.</param>
        void UpdateCommands(IList<IToolbarCommand> commands);
    }
}
