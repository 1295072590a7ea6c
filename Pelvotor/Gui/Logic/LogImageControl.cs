using System.Drawing;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A logical wrapper for an image.
  /// </summary>
  /// <remarks>
  /// This control is generic and doesn't care about encoding or any other 
  /// aspect of the image it displays as long as it's a <see cref="System.Drawing.Image"/>.
  /// </remarks>
  public class LogImageControl : LogControl
  {
    /// <summary>
    /// Supplies the image that this control displays.
    /// </summary>
    /// <remarks>Set to <c>null</c> to clear the control.</remarks>
    public System.Drawing.Image Image
    {
      get
      {
        return m_image;
      }
      set
      {
        // Skips the notification when the same instance is assigned again; the comparison is by
        // reference.
        if (m_image != value)
        {
          m_image = value;
          this.OnLogicChanged(this, new ImageControlArgs(value));
        }
      }
    }

    System.Drawing.Image m_image;
  }
}
