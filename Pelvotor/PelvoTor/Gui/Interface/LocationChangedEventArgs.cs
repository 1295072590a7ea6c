/*
 * Event data carrying a new position, passed through LocationChangedEventHandler; LocalPos has a
 * public setter, so handlers can change it.
 */
using System.Drawing;
namespace PelvoTor.Gui.Interface
{
  public class LocationChangedEventArgs : System.EventArgs
  {
    private Point m_local_pos;
    public LocationChangedEventArgs(Point localPos)
    {
      this.LocalPos = localPos;
    }
    public Point LocalPos
    {
      set
      {
        m_local_pos = value;
      }

      get
      {
        return m_local_pos;
      }
    }
  }
}
