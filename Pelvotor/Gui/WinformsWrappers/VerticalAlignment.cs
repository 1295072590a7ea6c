namespace Autodesk.Pelvotor.Gui.WinformsWrappers 
{
   /// <summary>
   /// Defines an enumeration for the vertical alignment option - top, center or bottom. This wraps
   /// System.Windows.Forms.VerticalAlignment, an enumeration for preventing direct dependency on a
   /// windows.forms UserControl.
   /// </summary>
   public enum VerticalAlignment
    {
        /// <summary>
        /// The control's content is aligned with the top edge.
        /// </summary>
        Top = 0,
        /// <summary>
        /// The control's content is aligned with the middle of the control.
        /// </summary>
        Center = 1,
        /// <summary>
        /// The control's content is aligned with the bottom edge of the
        /// parent class.
        /// </summary>
        Bottom = 2,
    }
}
