/*
 * Event data carrying a new size, passed through SizeChangedEventHandler.
 */
using System.Drawing;
namespace PelvoTor.Gui.Interface
{
  public class SizeChangedEventArgs : System.EventArgs
  {
    private Size m_size;
    public SizeChangedEventArgs(Size newSize)
    {
      this.Size = newSize;
    }
    public Size Size
    {
      set
      {
        m_size = value;
      }

      get
      {
        return m_size;
      }
    }
  }
}
