namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Defines a command's logical interface.
    /// </summary>
    public interface IToolbarControlAdapter {
        /// <summary>
        /// Initialize this command.
        /// </summary>
        /// <param name="toolbarCommand">The toolbar command.</param>
        /// <param name="logicalCommand">The logical command.</param>
        void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand);

        /// <summary>
        /// Update this command.
        /// </summary>
        void Update();
    }
}
