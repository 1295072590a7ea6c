namespace PelvoTor.Gui.WinformsWrappers
{
    /// <summary>
    /// The vertical alignment of text when it is smaller than it's bounding box.
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// Align text to the top of it's bounding box.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Align text to the vertical centre of it's bounding box.
        /// </summary>
        Center = 1,

        /// <summary>
        /// Align text to the bottom of it's bounding box.
        /// </summary>
        Bottom = 2
    }
}
