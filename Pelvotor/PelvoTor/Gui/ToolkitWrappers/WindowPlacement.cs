namespace PelvoTor.Gui.ToolkitWrappers
{
    using System.Windows.Forms;
    using System.Drawing;

    /// <summary>
    /// provides access to save and restore window states.
    /// </summary>
    public struct WindowPlacement
    {
        /// <summary>
        /// The window state is kept apart from the rectangle, so a maximised or minimised window
        /// can still be restored to its normal size and position.
        /// </summary>
        public FormWindowState State;

        public Rectangle NormalPlacement;
    }
}
