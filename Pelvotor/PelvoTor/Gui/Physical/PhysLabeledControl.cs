/*
 * Wraps controls that show a caption. Init applies GrowAndShrink sizing where the WinForms control
 * offers it and sets the caption, and TextChangeArgs commands update the caption later. Each text
 * change sets MinimumSize to the control's preferred size, so layout cannot shrink it below what
 * the caption needs.
 */
using System;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;

namespace PelvoTor.Gui.Physical
{
  public abstract class PhysLabeledControl : PhysControl
  {
    protected abstract override void SetBaseControl();

    public PhysLabeledControl()
    {
    }

    protected override void ConnectBaseControl()
    {
      base.ConnectBaseControl();
    }

    public override void Init(ILogicalControl logic)
    {
      base.Init(logic);
      LogLabeledControl ctrl = logic as LogLabeledControl;
      if (ctrl != null)
      {
        // Not every WinForms control has AutoSizeMode, so it is looked up by reflection and set
        // only when present.
        Type t = baseControl.GetType();
        System.Reflection.PropertyInfo pi = t.GetProperty("AutoSizeMode");
        if (pi != null)
        {
          pi.SetValue(baseControl, System.Windows.Forms.AutoSizeMode.GrowAndShrink, null);
        }
        SetText(ctrl.Text);
      }
    }

    /// <summary>
    /// Handle event from states
    /// </summary>
    /// <param name="sender">Who sent the event</param>
    /// <param name="e">Event being sent.</param>
    public override void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      TextChangeArgs tca = e as TextChangeArgs;
      if (tca != null)
      {
        SetText(tca.Text);
      }
      else
      {
        base.EventReceiver(sender, e);
      }
    }


    /// <summary>
    /// Label of control.
    /// </summary>
    public string Text
    {
      get
      {
        return baseControl.Text;
      }
      set
      {
        baseControl.Text = value;
        baseControl.PerformLayout();
        // PerformLayout runs first so that PreferredSize reflects the new text.
        baseControl.MinimumSize = baseControl.PreferredSize;
      }
    }

    public void SetText(string newText)
    {
      Text = newText;
    }

  }
}
