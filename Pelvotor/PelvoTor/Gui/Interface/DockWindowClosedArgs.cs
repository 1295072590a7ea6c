/*
 * Event data carrying a dock window's closed state; the nested Handler delegate is the type of
 * IDockWindow.ClosedChanged.
 */
namespace PelvoTor.Gui.Interface
{
  public class DockWindowClosedArgs : System.EventArgs
  {
    public delegate void Handler(object sender, DockWindowClosedArgs e);
    private bool m_closed;
    public DockWindowClosedArgs(bool isClosed)
    {
      this.Closed = isClosed;
    }
    public bool Closed
    {
      set
      {
        m_closed = value;
      }

      get
      {
        return m_closed;
      }
    }
  }
}
