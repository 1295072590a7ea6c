/*
 * Numeric spin control that also carries a unit mode and reports each mode change to its
 * implementation through a logic-changed event whose NumericFormatArgs holds the new mode.
 */
using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  public class LogFormatNumericSpin : LogNumericSpin
  {
    public LogFormatNumericSpin()
    {
      AutoSize = false;
    }

    public UnitType Mode
    {
      get
      {
        return m_mode;
      }
      set
      {
        // Setting the current mode again raises no event.
        if (m_mode != value)
        {
          m_mode = value;
          OnLogicChanged(this, new NumericFormatArgs(m_mode));
        }
      }
    }

    private UnitType m_mode;
  }

  public class NumericFormatArgs : EventArgs
  {
    public NumericFormatArgs(UnitType mode)
    {
      Mode = mode;
    }

    public UnitType Mode
    {
      get
      {
        return m_mode;
      }
      set
      {
        m_mode = value;
      }
    }

    private UnitType m_mode;
  }
}
