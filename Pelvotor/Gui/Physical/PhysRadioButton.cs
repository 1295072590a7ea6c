using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Physical
{
  /// <summary>
  /// Provides a physical representation of a radio button
  /// </summary>
  public class PhysRadioButton : PhysButton
  {
        #region PhysControl
    /// <summary>
    /// Creates a winforms <see cref="RadioButton"/> and assigns it to the baseControl member variable.
    /// </summary>
    protected override void SetBaseControl()
    {
      this.baseControl = new RadioButton();
    }
        #endregion

        #region Control
    /// <summary>
    /// Wires up the observer method to the event call-backs.
    /// </summary>
    protected override void ConnectBaseControl()
    {
      // The cast depends on SetBaseControl having created a RadioButton; a subclass that returns
      // another widget makes radio null.
      RadioButton radio = baseControl as RadioButton;

      // Attached before base wiring, so CheckedChanged is hooked even when a base override returns
      // early.
      radio.CheckedChanged += new EventHandler(OnChecked);

      base.ConnectBaseControl();
    }
        #endregion
   
        #region Physical Implementation
    /// <summary>
    /// Copies the basic properties of an <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to the relevant properties of the wrapped backing object and this control
    /// </summary>
    /// <param name="logic">The <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/> to copy</param>
    public override void Init(ILogicalControl logic)
    {
      LogRadioButton lrb = logic as LogRadioButton;

      // Style is applied before base Init, which captures the default colour and size after the
      // appearance is chosen.
      if (lrb != null)
        this.Style = lrb.Style;

      base.Init(logic);

      if (lrb != null)
              // check this after the init, as we must enable the
              // control first before we can set it
        this.Checked = lrb.Checked;
    }

    /// <summary>
    /// Chain of events from <see cref="Autodesk.Pelvotor.Gui.Interface.ILogicalControl"/>
    /// to this object and to the wrapped backing object,
    /// which is then used to activate the action for the button,
    /// as well as change the presentation of the control
    /// </summary>
    /// <param name="sender">The object wanting to change this control's presentation</param>
    /// <param name="e">The arguments describing how this control is meant to change,
    /// including what and how</param>
    public override void EventReceiver(object sender, EventArgs e)
    {

      if (e == null)
          throw new ArgumentNullException("e");

      CheckArgs ca = e as CheckArgs;

      if (ca != null)
      {
        // Any state except Checked, including indeterminate, unchecks the radio button.
        this.Checked = ca.CheckState == NWCheckState.Checked;
        return;
      }

      NWButtonStyleArgs bsa = e as NWButtonStyleArgs;
      if (bsa != null)
      {
        this.Style = bsa.Style;
        return;
      }

      // Check and style arguments are handled here; everything else goes to the button base class.
      base.EventReceiver(sender, e);
    }
        #endregion

    /// <summary>
    /// Gets/Sets the button style, as specified in <see cref="Autodesk.Pelvotor.Gui.Interface.ButtonStyle"/>.
    /// </summary>
    public ButtonStyle Style
    {
      get
      {
        RadioButton radio = baseControl as RadioButton;

        // Only Button appearance maps to Toggle; any other appearance reports Normal.
        if (radio.Appearance == Appearance.Button)
          return ButtonStyle.Button;

        return ButtonStyle.Normal;
      }
      protected set
      {
        RadioButton radio = baseControl as RadioButton;

        // Any style except Toggle yields the normal radio appearance.
        if (value == ButtonStyle.Button)
          radio.Appearance = Appearance.Button;
        else
          radio.Appearance = Appearance.Normal;
      }
    }

    /// <summary>
    /// Gets/Sets whether this object should be in a checked state or not
    /// </summary>
    public bool Checked
    {
      get
      {
        RadioButton radio = baseControl as RadioButton;

        return radio.Checked;
      }

      set
      {
        RadioButton radio = baseControl as RadioButton;

        // Setting Checked to true unchecks the other radio buttons in the same container, and each
        // of them raises its own CheckedChanged.
        radio.Checked = value;
      }
    }

        #region Observers
    /// <summary>
    /// Called when a radio button has toggled on or off. For the purposes of description here
    /// "expected" means that which is shown on the physical desktop.
    /// Not called in any other circumstance. Inform any interested parties of the
    /// new expected state of this control.
    /// </summary>
    /// <param name="sender">Interested party</param>
    /// <param name="e">Ignored</param>
    protected virtual void OnChecked(Object sender, EventArgs e)
    {
      RadioButton radio = baseControl as RadioButton;

      // The initial value is always overwritten below.
      NWCheckState check = NWCheckState.Checked;

      if (radio.Checked)
        check = NWCheckState.Checked;
      else
        check = NWCheckState.Unchecked;

      // This fires for both checking and unchecking, including changes made through the Checked
      // setter, so logic updates can echo back as CheckArgs.
      OnBaseControlEvent(this, new CheckArgs(check));
    }
        #endregion
  }
}
