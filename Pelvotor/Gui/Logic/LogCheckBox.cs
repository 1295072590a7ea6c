/*
 * Check box model built on LogButton holding a button style, a tri-state flag and a check state.
 * Each setter acts only when the value changes, then passes a matching argument to OnLogicChanged;
 * a check state change fires CheckStateEvent first. Incoming CheckArgs set CheckState, and other
 * arguments fall back to LogButton.
 */
using System;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  public class LogCheckBox
    : LogButton
  {
    #region Class Members

    private ButtonStyle m_style = ButtonStyle.Normal;
    private bool m_tristate;
    private NWCheckState m_checkState = NWCheckState.Unchecked;

    #endregion // Class Members

    public LogCheckBox()
      :
      base()
    {
      // Goes through the AlignText setter, so the left alignment is also reported to
      // OnLogicChanged during construction.
      AlignText = AlignH.Left;
    }

    #region Public Properties

    public ButtonStyle Style
    {
      get { return m_style; }
      set
      {
        if (m_style != value)
        {
          m_style = value;
          OnStyleChanged();
        }
      }
    }

    public bool TriState
    {
      get { return m_tristate; }
      set
      {
        if (m_tristate != value)
        {
          m_tristate = value;
          OnTriStateChanged();
        }
      }
    }

    public NWCheckState CheckState
    {
      get { return m_checkState; }
      set 
      {
        if (m_checkState != value)
        {
          m_checkState = value;
          OnCheckStateChanged();
        }
      }
    }

    /// <summary>
    /// Any CheckState other than Checked reads as false; writing false always sets Unchecked.
    /// </summary>
    public bool Checked
    {
      get { return CheckState == NWCheckState.Checked; }
      set { CheckState = (value ? NWCheckState.Checked : NWCheckState.Unchecked); }
    }

    #endregion // Public Properties
 
    #region Public Methods

    /// <summary>
    /// A CheckArgs carrying the current state changes nothing and raises no events.
    /// </summary>
    public override void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      CheckArgs c = e as CheckArgs;
      if (c != null)
      {
        CheckState = c.CheckState;
      }
      else
      {
        // default event model....
        base.EventReceiver(sender, e);
      }
    }

    #endregion // Public Methods

    #region Events

    protected void OnStyleChanged()
    {
      OnLogicChanged(this, new NWButtonStyleArgs(this.Style));
    }

    protected void OnTriStateChanged()
    {
      OnLogicChanged(this, new NWTriStateArgs(this.TriState));
    }

    /// <summary>
    /// Listeners get only the new state, with no sender, before OnLogicChanged runs.
    /// </summary>
    protected void OnCheckStateChanged()
    {
      if (CheckStateEvent != null)
        CheckStateEvent(CheckState);

      OnLogicChanged(this, new CheckArgs(CheckState));
    }

    public event CheckArgs.Handler CheckStateEvent;

    #endregion // Events

  }
}
