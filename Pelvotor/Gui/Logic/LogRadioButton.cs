using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// Logical control that implements a radio button.
  /// </summary>
  /// <remarks>Radio buttons are normally in a group. When you select
  /// a radio button from a group then the others are automatically
  /// deselected. This class does not enforce this presentational behaviour
  /// at the logic level.</remarks>
  public class LogRadioButton : LogButton
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public LogRadioButton()
    {
      AlignText = AlignH.Left;
    }

    /// <summary>
    /// Gets or sets the style of a radio button.
    /// </summary>
    public ButtonStyle Style
    {
      get
      {
        return m_style;
      }
      set
      {
        if (m_style != value)
        {
          m_style = value;
          OnStyleChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether a radio button is checked.
    /// </summary>
    public bool Checked
    {
      get
      {
        return m_checkState == NWCheckState.Checked;
      }
      set
      {
        // Only Checked and Unchecked can be set through this property.
        NWCheckState cs = NWCheckState.Unchecked;
        if (value)
          cs = NWCheckState.Checked;

        // Avoids raising events when the state is unchanged, which also stops echoes of updates
        // from the on-screen control.
        if (m_checkState != cs)
        {
          m_checkState = cs;
          OnCheckStateChanged();
        }
      }
    }

    /// <summary>
    /// Interface implementation from pelvotor.gui.interface.dll
    /// 
    /// Relays an event from the actual dialog control to its interface implementation. Event receivers allow for
    /// certain aspects of logical controls that relate directly to Windows.Form logic to be overriden.
    /// </summary>
    public override void EventReceiver(object sender, System.EventArgs e)
    {
      if (e == null)
      {
        throw new System.ArgumentNullException("e");
      }

      // Essentially the same structure as LogChekBox
      CheckArgs args = e as CheckArgs;
      if (args != null)
      {
        // Check updates from the on-screen control go through Checked, so subscribers are notified
        // as well.
        Checked = args.CheckState == NWCheckState.Checked;
      }
      else
      {
        base.EventReceiver(sender, e);
      }
    }

    /// <summary>
    /// Called by the base class when it receives the logical-changed event.
    /// Apply the current value of <see cref="Style"/> to derived class.
    /// </summary>
    /// <remarks>This member function just sends an event containing a new
    /// style to the implementation class. It doesn't change anything locally.</remarks>
    protected void OnStyleChanged()
    {
      OnLogicChanged(this, new NWButtonStyleArgs(this.Style));
    }

    /// <summary>
    /// Handler for check-mark change.
    /// </summary>
    protected void OnCheckStateChanged()
    {
      // Public subscribers are notified before the on-screen control.
      if (CheckEvent != null)
      {
        CheckEvent(m_checkState);
      }

      // Then send internal event
      OnLogicChanged(this, new CheckArgs(m_checkState));
    }

    /// <summary>
    /// Event signals when the radio button state changes.
    /// </summary>
    public event CheckArgs.Handler CheckEvent;

    private ButtonStyle m_style = ButtonStyle.Normal;
    private NWCheckState m_checkState = NWCheckState.Unchecked;
  }
}
