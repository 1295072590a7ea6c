/*
 * Event data saying whether a dock window's auto-hide became active; the nested Handler delegate
 * is the type of IDockWindow.AutohideActiveChanged.
 */
namespace PelvoTor.Gui.Interface
{
  public class DockWindowAutohideArgs : System.EventArgs
  {
    public delegate void Handler(object sender, DockWindowAutohideArgs e);
    private bool m_active;
    public DockWindowAutohideArgs(bool isActive)
    {
      this.Active = isActive;
    }
    public bool Active
    {
      set
      {
        m_active = value;
      }

      get
      {
        return m_active;
      }
    }
  }
}
