/*
 * Base for option editor controls. Each handle pairs an Option with the logical control that shows
 * it and with the ChangeManager that records edits, focus and validity. ControlHandleT builds the
 * typed control and attaches it to the parent container. SetNewOption rebinds a handle to another
 * option of the same shape. Focus events are routed through the ChangeManager, and the selection
 * is committed when focus leaves.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
  using PelvoTor.clr;
  public abstract class ControlHandle
  {
    private ChangeManager m_change_manager;
    private Option m_option;
    private string m_labelText;
    private AlignV m_align_label = AlignV.Center;
    private bool m_locked;
    public Option Option
    {
      get
      {
        return this.m_option;
      }
    }
    protected ControlHandle(Option option, ChangeManager changeManager)
    {
      this.m_option = option;
      this.m_change_manager = changeManager;
    }
    /// <summary>
    /// Throws unless the new option has the same shape as the current one, then lets the subclass
    /// refresh through SetNewOptionDerived.
    /// </summary>
    public void SetNewOption(Option from)
    {
      if (!ControlHandle.TypesMatch(this.Option, from))
      {
        throw new Exception("SetNewOption - options don't match");
      }
      this.m_option = from;
      this.SetNewOptionDerived();
    }
    /// <summary>
    /// Focuses this control only when the option is equal to its own; a false result lets callers
    /// keep searching other handles.
    /// </summary>
    public virtual bool TrySelectOption(Option opt)
    {
      if (opt.Equals(this.m_option))
      {
        this.Control.SetFocus();
        return true;
      }
      return false;
    }
    public string LabelText
    {
      get
      {
        return this.m_labelText;
      }
      set
      {
        this.m_labelText = value;
      }
    }
    public AlignV AlignLabel
    {
      get
      {
        return this.m_align_label;
      }
      set
      {
        this.m_align_label = value;
      }
    }
    public bool Locked
    {
      get
      {
        return this.m_locked;
      }
      // Needs Control to be non-null, because the lock state is also shown as the control's
      // Enabled flag.
      set
      {
        this.m_locked = value;
        this.Control.Enabled = !this.m_locked;
      }
    }
    public virtual void IdleUpdate()
    {
    }
    public virtual bool IsScrolling()
    {
      return true;
    }
    public virtual bool ShouldStretch()
    {
      return true;
    }
    public abstract void Refresh(CreateSettings settings, RefreshState stateSettings);
    protected void MakeFocusable(IFocusedControl focus)
    {
    }
    /// <summary>
    /// On focus loss, it clears the ChangeManager's focus and commits the selection unless a cancel
    /// is in progress; a failed commit marks this handle invalid. On focus gain, it records the
    /// option as selected and passes the focused control, which is null for handles that are not
    /// IFocusedControl.
    /// </summary>
    protected void Control_FocusChanged(object sender, EventArgs e)
    {
      IFocusedControl focusedControl = this as IFocusedControl;
      if (!this.Control.HasFocus())
      {
        this.ChangeManager.ClearFocus();
        if (focusedControl != null && !this.ChangeManager.Cancelling)
        {
          if (!focusedControl.CommitSelection())
          {
            this.ChangeManager.SetIsInvalid(this, true);
          }
        }
      }
      else
      {
        this.ChangeManager.SelectedOption = this.Option;
        this.ChangeManager.SetFocus(focusedControl);
      }
    }
    public abstract LogControl Control
    {
      get;
    }
    /// <summary>
    /// Default reaction to a rebind is a general ChangeManager update; subclasses override it to
    /// refresh their own state.
    /// </summary>
    protected virtual void SetNewOptionDerived()
    {
      this.ChangeManager.Update();
    }
    /// <summary>
    /// Two sets always match whatever they contain, and a set never matches a plain value. Uses its
    /// own lock, released before returning.
    /// </summary>
    private static bool TypesMatch(Option opt1, Option opt2)
    {
      bool result;
      using (LcUOptionLock optionLock = new LcUOptionLock())
      {
        LcUOptionSet parentSet1 = opt1.GetParentSet(optionLock);
        VariantData data1 = new VariantData();
        LcUOptionSet subSet1 = parentSet1.GetValue(opt1.Index, data1);
        LcUOptionSet parentSet2 = opt2.GetParentSet(optionLock);
        VariantData data2 = new VariantData();
        LcUOptionSet subSet2 = parentSet2.GetValue(opt2.Index, data2);
        if (subSet2 == null && subSet1 == null)
        {
          // Both are plain values, so they match by their data type.
          result = (data2.DataType == data1.DataType);
        }
        else if (subSet2 != null && subSet1 != null)
        {
          result = true;
        }
        else
        {
          result = false;
        }
      }
      return result;
    }
    protected ChangeManager ChangeManager
    {
      get
      {
        return this.m_change_manager;
      }
    }
  }
  /// <summary>
  /// Typed handle that owns one control of ControlType, exposed both typed as MyControl and as the
  /// base LogControl.
  /// </summary>
  public abstract class ControlHandleT<ControlType> : ControlHandle where ControlType : LogControl
  {
    private ControlType m_control;
    public ControlType MyControl
    {
      get
      {
        return this.m_control;
      }
    }
    public override LogControl Control
    {
      get
      {
        return this.m_control;
      }
    }
    public ControlHandleT(Option data, ControlType control, ChangeManager changeManager) : base(data, changeManager)
    {
      this.m_control = control;
    }
    /// <summary>
    /// Builds a fresh control with an empty name inside settings.Parent.
    /// </summary>
    public ControlHandleT(Option data, CreateSettings settings) : this(data, ControlHandleT<ControlType>.s_make_from_layout(settings.Parent), settings.ChangeManager)
    {
    }
    public ControlHandleT(Option data, CreateSettings settings, string controlId) : this(data, ControlHandleT<ControlType>.s_make_from_layout(settings.Parent, controlId), settings.ChangeManager)
    {
    }
    /// <summary>
    /// Sends the new value through the ChangeManager with this control as the source and returns
    /// its result.
    /// </summary>
    protected bool SetData(VariantData newData)
    {
      return this.ChangeManager.SetDataAt(this.Option, newData, this.Control);
    }
    private static ControlType s_make_from_layout(ILogicalContainer parent)
    {
      return ControlHandleT<ControlType>.s_make_from_layout(parent, string.Empty);
    }
    /// <summary>
    /// Builds the control, names it, and adds it to the parent; with a null parent the control is
    /// left unattached.
    /// </summary>
    private static ControlType s_make_from_layout(ILogicalContainer parent, string controlId)
    {
      ControlType controlType = LogicalControlBuilder<ControlType>.Build();
      controlType.Name = controlId;
      if (parent != null)
      {
        parent.AddControl(controlType);
      }
      return controlType;
    }
  }
}
