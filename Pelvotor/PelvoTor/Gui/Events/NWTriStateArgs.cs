/*
 * Event argument carrying the tri-state flag that LogCheckBox sends when its TriState property
 * changes.
 */
using System;

namespace PelvoTor.Gui.Events
{
  public class NWTriStateArgs
    : EventArgs
  {
    private bool m_tristate;

    public NWTriStateArgs(bool isTriState)
    {
      TriState = isTriState;
    }

    public bool TriState
    {
      get { return m_tristate; }
      set { m_tristate = value; }
    }
  }
}
