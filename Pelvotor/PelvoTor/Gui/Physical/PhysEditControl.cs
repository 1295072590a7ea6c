/*
 * Adds input validation and an invalid-state display to wrapped editable controls. Init copies the
 * mask, validator and ShowInvalid from a LogEditControl, then records the control's foreground
 * color for later restoring. On Validating, the verdict from ValidateData either cancels leaving
 * the control and turns its text red, or clears the mark. While the control is marked, each text
 * change rechecks and clears the mark once the data is valid. EventReceiver handles
 * EditControlArgs and passes anything else to PhysControl.
 */
using System;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;
using PelvoTor.Gui.Utilities;
using System.ComponentModel;
using PelvoTor.Gui.Events;
using System.Drawing;


namespace PelvoTor.Gui.Physical
{
  public abstract class PhysEditControl : PhysControl
  {
    /// <summary>
    /// Empty at this level; PhysListControl declares it abstract again, so concrete subclasses such
    /// as PhysListBox create the control.
    /// </summary>
    protected override void SetBaseControl()
    {
    }

    /// <summary>
    /// Default ctor for internal use
    /// </summary>
    protected PhysEditControl()
    {;}

    protected override void ConnectBaseControl()
    {
      // Validation handlers are attached before the common events that the base version
      // subscribes.
      baseControl.Validating += new CancelEventHandler(OnValidate);
      baseControl.TextChanged += new EventHandler(OnValidateNewText);
      base.ConnectBaseControl();
    }

    public override void Init(Interface.ILogicalControl logic)
    {
      base.Init(logic);

      if (logic != null)
      {      
        LogEditControl editLogic = logic as LogEditControl;
        if (editLogic != null)
        {
          Validator = editLogic.Validator;
          InputMask = editLogic.InputMask;
          ShowInvalid = editLogic.ShowInvalid;
        }
      }

      // Captured after base.Init and the edit settings; ShowInvalid set to false restores this
      // color.
      m_default_forecolor = baseControl.ForeColor;
    }

    override public void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      EditControlArgs eca = e as EditControlArgs;
      if (eca != null)
      {
        switch (eca.Type)
        {
          case EditControlArgs.EventType.InputMaskChanged:
            // Value must be a string here, or the cast throws.
            InputMask = (String) eca.Value;
            break;
          case EditControlArgs.EventType.ValidatorChanged:
            Validator = eca.Value as IInputValidator;
            break;
          case EditControlArgs.EventType.ShowInvalid:
            ShowInvalid = (bool) eca.Value;
            break;
        }
      }
      else
      {
        base.EventReceiver(sender, e);
      }
    }



    // Input Masks
    private Color m_default_forecolor;
    /// <summary>
    /// Held for subclasses; this class only stores and returns it.
    /// </summary>
    private String m_input_mask;
    public String InputMask
    {
      get
      {
        return m_input_mask;
      }
      set
      {
        m_input_mask = value;
      }
    }

    // Validators
    private IInputValidator m_input_validator;
    public IInputValidator Validator
    {
      get
      {
        return m_input_validator;
      }
      set
      {
        m_input_validator = value;
      }
    }
    /// <summary>
    /// With no validator, nothing is checked. Setting e.Cancel keeps focus in the control, as
    /// WinForms does for a cancelled Validating event. Intermediate counts as a failure, so partly
    /// entered data cannot be left.
    /// </summary>
    protected virtual void OnValidate(Object o, CancelEventArgs e)
    {
      if (m_input_validator == null)
      {
        return;
      }

      ValidationState validState = ValidateData();
      if (validState == ValidationState.Invalid || 
            validState == ValidationState.Intermediate)
      {
        e.Cancel = true;
        // Set error color
        ShowInvalid = true;
      }
      else
      {
        ShowInvalid = false;
      }
    }

    /// <summary>
    /// Typing never turns the control red; it only removes the red once the text validates.
    /// </summary>
    protected virtual void OnValidateNewText(Object o, EventArgs e)
    {
      if (m_input_validator == null)
      {
        return;
      }
      if (m_show_invalid)
      {
        ValidationState validState = ValidateData();
        if (validState == ValidationState.Valid)
        {
          ShowInvalid = false;
        }
      }
    }

    /// <summary>
    /// The default verdict is Valid; subclasses override this to check their content.
    /// </summary>
    public virtual ValidationState ValidateData()
    {
      return ValidationState.Valid;
    }

    private bool m_show_invalid = false;
    /// <summary>
    /// Acts only on a real change: it recolors the text and then echoes the new state to listeners
    /// as an EditControlArgs event.
    /// </summary>
    public bool ShowInvalid 
    {
      get
      {
        return m_show_invalid;
      }
      set
      {
        if (m_show_invalid != value)
        {
          m_show_invalid = value;
          if (m_show_invalid)
          {
            baseControl.ForeColor = Color.Red;
          }
          else
          {
            baseControl.ForeColor = m_default_forecolor;
          }
          EditControlArgs eda = new EditControlArgs(EditControlArgs.EventType.ShowInvalid, m_show_invalid);
          OnBaseControlEvent(this, eda);
        }
      }
    }

  }
}
