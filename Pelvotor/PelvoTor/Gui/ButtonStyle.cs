namespace PelvoTor.Gui
{
    /// <summary>
    /// represents a pushed in button or a normal type of button.
    /// </summary>
    public enum ButtonStyle
    {
        /// <summary>
        /// Not a regular button appearance.
        /// </summary>
        Button = 0,

        /// <summary>
        /// A regular button appearance.
        /// </summary>
        Normal = 1
    }
}
