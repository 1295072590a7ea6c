/*
 * Builds an entry bar titled with the time resource string that holds a single float entry
 * labelled in seconds. Value, FloatControl and SecondsControl pass straight through to that entry.
 */
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic.Docking;
using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Styles;

using PelvoTor.clr;
using PelvoTor.Gui.Command;
namespace PelvoTor.CommonGUI
{
  public class TimeBar : EntryControlBar
  {

    SingleFloatControl m_control;
    public TimeBar()
      : base(NWString.GetResString("GenericGUI_Bar_Time"), false)
    {
      m_control = new SingleFloatControl();
      m_control.UnitsControl.Text = NWString.GetResString("GenericGUI_Seconds");
      AddBar(m_control);
    }

    public ILogicalControl FloatControl { get { return m_control.InnerControl; } }
    public ILogicalControl SecondsControl { get { return m_control.UnitsControl; } }
    public double Value { get { return m_control.Value; }
      set { m_control.Value = value; }
    }
  }

}
