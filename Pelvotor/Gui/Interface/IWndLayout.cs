namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// A top-level window with a predefined layout.
    /// </summary>
    public interface IWndLayout : IDialogControlLayout
    {
        /// <summary>
        /// Get or set the location of the window.
        /// </summary>
        System.Drawing.Point Location { get; set; }
        /// <summary>
        /// Get or set the size of the window (in pixels).
        /// </summary>
        System.Drawing.Size Size { get; set; }
    }
}
