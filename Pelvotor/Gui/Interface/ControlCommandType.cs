namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Command type.
    /// </summary>
    public enum ControlCommandType : int {
        /// <summary>
        /// Popup.
        /// </summary>
        Popup = 0,
        /// <summary>
        /// Embedded.
        /// </summary>
        Embedded = 1,
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined = 2
    }
}
