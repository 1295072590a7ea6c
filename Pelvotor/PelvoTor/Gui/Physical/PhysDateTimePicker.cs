using System;
using System.Globalization;
using System.Windows.Forms;

using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using dotnet = System.Windows.Forms;
using dotnetutils = PelvoTor.Gui.Utilities;

namespace PelvoTor.Gui.Physical
{
  #region PhysDateTimePicker

  /// <summary>
  /// Implementation of DateTimePicker
  /// </summary>
  public class PhysDateTimePicker : PhysControl
  {
    #region Time methods

    /// <summary>
    /// Create the physical instance of the control.
    /// </summary>
    protected override void SetBaseControl()
    {
      // All members cast baseControl to DateTimePicker, so this must stay that type.
      baseControl = new DateTimePicker();
    }

    /// <summary>
    /// Overriding this method is optional. If you do not override it no style
    /// will be applied to the base control. If your control needs special initialisation
    /// of the base control then this is the place ot do it.
    /// </summary>
    protected override void SetControlStyle()
    {
    }

    /// <summary>
    /// Connect events from the base control
    /// </summary>
    protected override void ConnectBaseControl()
    {
      DateTimePicker picker = baseControl as DateTimePicker;
      picker.DropDown += OnDropDown;
      // DropDown and ValueChanged are the only picker events forwarded to the logical control.
      picker.ValueChanged += OnValueChanged;

      base.ConnectBaseControl();
    }

    /// <summary>
    /// This method was overridden from PhysControl. It is called by a creation visitor
    /// once all physical controls have been created to ensure initial state is properly set.
    /// </summary>
    /// <param name="logic">Logic control that we build from</param>
    public override void Init(ILogicalControl logic)
    {
      base.Init(logic);
      // If we receive a Logical Date Time Control then:
      LogDateTimePicker p = logic as LogDateTimePicker;
      DateTimePicker picker = baseControl as DateTimePicker;
      if (p != null)
      {
        // update the current date, min date and max date
        picker.Value = p.Value;
        // Value is set before MinDate and MaxDate, so it must already lie inside the default
        // picker range; narrower limits then act on it.
        picker.MinDate = p.MinDate;
        picker.MaxDate = p.MaxDate;
        picker.ShowCheckBox = p.ShowCheckBox;
        // SpinControl goes before Format because the Format setter copies the stored spin flag
        // into ShowUpDown.
        SpinControl = p.SpinControl;
        Format = p.Format;
        // The custom string is applied to the picker only while Format is Custom.
        CustomFormat = p.CustomFormatString;
      }
    }

    /// <summary>
    /// This method was overridden from PhysControl. You need to override it to 
    /// receive event sent from the logical control or from other components.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">The event arguments</param>
    public override void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      DateTimePicker picker = baseControl as DateTimePicker;

      // first check if this date time event. If so then we save unnecessary and expensive casts
      DateTimeArgs dta = e as DateTimeArgs;
      if (dta != null)
      {
        switch (dta.Type)
        {
          case DateTimeArgs.EventType.DropDownEvent:
            // A drop-down notice needs no change on the picker.
            break;
          case DateTimeArgs.EventType.ValueChanged:
            // Each payload is unboxed to the type its event kind implies; a payload of another
            // type throws InvalidCastException.
            picker.Value = (DateTime)dta.Value;
            break;
          case DateTimeArgs.EventType.MinDateChanged:
            picker.MinDate = (DateTime)dta.Value;
            break;
          case DateTimeArgs.EventType.MaxDateChanged:
            picker.MaxDate = (DateTime)dta.Value;
            break;
          case DateTimeArgs.EventType.ShowSpinCtrl:
            SpinControl = (bool)dta.Value;
            break;
          case DateTimeArgs.EventType.CheckBox:
            picker.ShowCheckBox = (bool)dta.Value;
            break;
          case DateTimeArgs.EventType.FormatChanged:
            Format = ((DateTimeFormat)dta.Value);
            break;
          case DateTimeArgs.EventType.SetCustomFormat:
            CustomFormat = (string)dta.Value;
            break;
        }
      }
      else
      {
        // call base class method in case it can handle the event
        base.EventReceiver(sender, e);
      }
    }

    private void OnDropDown(object sender, EventArgs e)
    {
      OnBaseControlEvent(this, new DateTimeArgs(DateTimeArgs.EventType.DropDownEvent, null));
    }

    private void OnValueChanged(object sender, EventArgs e)
    {
      DateTime time = ((DateTimePicker)baseControl).Value;
      // The picker value is forwarded, so setting Value from EventReceiver echoes back as a
      // ValueChanged event.
      OnBaseControlEvent(this, new DateTimeArgs(DateTimeArgs.EventType.ValueChanged, time));
    }
    #endregion

    /// <summary>
    /// Turn the spin (or up/down control) on or off.
    /// </summary>
    private bool SpinControl
    {
      get
      {
        return m_show_spin;
      }
      set
      {
        DateTimePicker picker = baseControl as DateTimePicker;
        m_show_spin = value;
        // The flag is always stored, but in Time format ShowUpDown is left to the Format setter,
        // which forces it on.
        if (picker.Format != DateTimePickerFormat.Time)
        {
          picker.ShowUpDown = value;
        }
      }
    }

    /// <summary>
    /// Format the DateTime picker
    /// </summary>
    protected DateTimeFormat Format
    {
      get
      {
        return m_format;
      }

      set
      {
        m_format = value;
        DateTimePicker picker = baseControl as DateTimePicker;
        DateTimeFormatInfo current = DateTimeFormatInfo.CurrentInfo;
        // Restores the stored spin flag first; the time-only cases then force the spinner on
        // because they have no calendar.
        picker.ShowUpDown = SpinControl;
        switch (m_format)
        {
          case DateTimeFormat.ShortDate:
            picker.Format = DateTimePickerFormat.Short;
            break;
          case DateTimeFormat.LongDate:
            picker.Format = DateTimePickerFormat.Long;
            break;
          case DateTimeFormat.ShortTime:
            {
              // Patterns come from the current culture, so the displayed layout follows regional
              // settings.
              string timeFormat = current.ShortTimePattern;
              picker.Format = DateTimePickerFormat.Custom;
              picker.CustomFormat = timeFormat;
              picker.ShowUpDown = true;
              break;
            }
          case DateTimeFormat.LongTime:
            picker.Format = DateTimePickerFormat.Time;
            picker.ShowUpDown = true;
            break;
          case DateTimeFormat.LongDateShortTime:
            {
              string longDate = current.LongDatePattern;
              string shortTime = current.ShortTimePattern;
              picker.Format = DateTimePickerFormat.Custom;
              // Date and time patterns are joined by three spaces. Example: "dddd, MMMM d, yyyy"
              // and "h:mm tt" give "dddd, MMMM d, yyyy   h:mm tt".
              picker.CustomFormat = String.Join("   ", new string[] { longDate, shortTime });
              break;
            }
          case DateTimeFormat.LongDateLongTime:
            {
              string longDate = current.LongDatePattern;
              string longTime = current.LongTimePattern;
              picker.Format = DateTimePickerFormat.Custom;
              picker.CustomFormat = String.Join("   ", new string[] { longDate, longTime });
              break;
            }
          case DateTimeFormat.ShortDateShortTime:
            {
              string shortDate = current.ShortDatePattern;
              string shortTime = current.ShortTimePattern;
              picker.Format = DateTimePickerFormat.Custom;
              picker.CustomFormat = String.Join("   ", new string[] { shortDate, shortTime });
              break;
            }
          case DateTimeFormat.ShortDateLongTime:
            {
              string shortDate = current.ShortDatePattern;
              string longTime = current.LongTimePattern;
              picker.Format = DateTimePickerFormat.Custom;
              picker.CustomFormat = String.Join("   ", new string[] { shortDate, longTime });
              break;
            }
          case DateTimeFormat.Custom:
            {
              picker.Format = DateTimePickerFormat.Custom;
              // Uses the stored custom string, so a string set earlier while another format was
              // active takes effect now.
              picker.CustomFormat = CustomFormat;
              break;
            }
        }
      }
    }

    /// <summary>
    /// Format the date/time picker with custom format string
    /// </summary>
    protected string CustomFormat
    {
      get
      {
        return m_custom_format;
      }

      set
      {
        DateTimePicker picker = baseControl as DateTimePicker;
        m_custom_format = value;
        // The string is stored in every case but reaches the picker only in Custom format.
        if (Format == DateTimeFormat.Custom)
        {
          picker.CustomFormat = m_custom_format;
        }
      }
    }

    private bool m_show_spin;
    /// <summary>
    /// LongDate is the format used until Init or an event sets another.
    /// </summary>
    private DateTimeFormat m_format = DateTimeFormat.LongDate;
    private string m_custom_format = string.Empty;
  }
  #endregion
}
