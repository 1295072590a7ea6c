using System;


namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a change to the size of a control.
    /// </summary>
    public class SizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// </summary>
        /// <param name="size">The new size of the control.</param>
        public SizeChangedEventArgs(System.Drawing.Size size) { Size = size; }

        /// <summary>
        /// The new size of the control.
        /// </summary>
        public System.Drawing.Size Size { get; }
    }
}
