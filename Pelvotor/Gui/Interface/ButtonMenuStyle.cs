namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Values are fixed integers and may be persisted in saved layouts, so existing numbers should
    /// not be renumbered.
    /// </summary>
    public enum ButtonMenuStyle : int {
        /// <summary>
        /// No button.
        /// </summary>
        None = 0,
        /// <summary>
        /// Standard button.
        /// </summary>
        Standard = 1,
        /// <summary>
        /// Radio button.
        /// </summary>
        Radio = 2,
        /// <summary>
        /// Active button.
        /// </summary>
        Active = 3
    }
}
