/*
 * Wraps a WinForms DateTimePicker as the physical side of a LogDateTimePicker. Init copies the
 * logical settings onto the picker. After that, EventReceiver applies each DateTimeArgs change
 * pushed from the logic, and the picker's DropDown and ValueChanged events go back out as
 * DateTimeArgs through OnBaseControlEvent. The SpinControl, Format and CustomFormat properties
 * each keep a field and depend on each other. Setting Format re-applies ShowUpDown from
 * SpinControl. SpinControl leaves ShowUpDown alone while the picker is in Time format.
 * CustomFormat only reaches the picker while Format is Custom.
 */
namespace Autodesk.Pelvotor.Gui.Physical
{
   public class PhysDateTimePicker : PhysControl
   {
      protected override void SetBaseControl()
      {
         // Every other member casts baseControl back to DateTimePicker, so this must stay that
         // type.
         baseControl = new System.Windows.Forms.DateTimePicker();
      }

      /// <summary>
      /// No extra styling is applied here and the base implementation is not called.
      /// </summary>
      protected override void SetControlStyle()
      {
      }

      protected override void ConnectBaseControl()
      {
         // The two handlers turn picker events into DateTimeArgs; base.ConnectBaseControl still
         // runs afterwards, so the base class does its own wiring as well.
         System.Windows.Forms.DateTimePicker c =
            (baseControl as System.Windows.Forms.DateTimePicker);
         c.DropDown += new System.EventHandler(this.OnDropDown);
         c.ValueChanged += new System.EventHandler(this.OnValueChanged);
         base.ConnectBaseControl();
      }

      public override void Init(Autodesk.Pelvotor.Gui.Interface.ILogicalControl logic)
      {
         base.Init(logic);

         Autodesk.Pelvotor.Gui.Logic.LogDateTimePicker control =
            (logic as Autodesk.Pelvotor.Gui.Logic.LogDateTimePicker);
         System.Windows.Forms.DateTimePicker picker =
            (baseControl as System.Windows.Forms.DateTimePicker);

         // If the logic is not a LogDateTimePicker, the picker keeps its WinForms defaults.
         if(control != null)
         {
            // Value is assigned while the picker still has its default range, and the range is
            // narrowed afterwards.
            picker.Value       = control.Value;
            picker.MinDate     = control.MinDate;
            picker.MaxDate     = control.MaxDate;
            picker.ShowCheckBox = control.ShowCheckBox;
            // SpinControl is set before Format because the Format setter reads it to reset
            // ShowUpDown. CustomFormat comes last: with Format Custom, the Format setter first
            // applies the old CustomFormat (empty on a new control), and this assignment then
            // pushes the real string to the picker.
            this.SpinControl   = control.SpinControl;
            this.Format        = control.Format;
            this.CustomFormat   = control.CustomFormatString;

         }
      }

      public override void EventReceiver(object sender, System.EventArgs e)
      {
         // A null argument is rejected before any cast.
         if(e == null)
         {
            throw new System.ArgumentNullException("e");
         }

         System.Windows.Forms.DateTimePicker picker =
            (baseControl as System.Windows.Forms.DateTimePicker);

         Autodesk.Pelvotor.Gui.Events.DateTimeArgs de =
            (e as Autodesk.Pelvotor.Gui.Events.DateTimeArgs);
         // Anything that is not a DateTimeArgs is handled by the base class.
         if(de != null)
         {
            switch(de.Type)
            {
               // DropDown notifications only travel from picker to logic, so nothing is applied
               // here.
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.DropDownEvent :
                  break;
               // Each case unboxes de.Value to the type its setting needs, so a null or a value of
               // another type throws. Setting picker.Value here raises ValueChanged again, which
               // reports the value back to the logic.
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.ValueChanged :
                  picker.Value = (System.DateTime)de.Value;
                  break;
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.MinDateChanged :
                  picker.MinDate = (System.DateTime)de.Value;
                  break;
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.MaxDateChanged :
                  picker.MaxDate = (System.DateTime)de.Value;
                  break;
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.ShowSpinCtrl :
                  this.SpinControl = (bool) de.Value;
                  break;
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.CheckBox :
                  picker.ShowCheckBox = (bool) de.Value;
                  break;
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.FormatChanged :
                  this.Format = (Logic.DateTimeFormat)de.Value;
                  break;
               case Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.SetCustomFormat :
                  this.CustomFormat = (string)de.Value;
                  break;
            }
         }
         else
         {
            base.EventReceiver(sender, e);
         }
      }

      private void OnDropDown(object sender, System.EventArgs e)
      {
         this.OnBaseControlEvent(this,
            new Autodesk.Pelvotor.Gui.Events.DateTimeArgs(
               Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.DropDownEvent,
               null));
      }

      /// <summary>
      /// WinForms also raises ValueChanged for changes made in code, such as those in Init or
      /// EventReceiver, so these are reported to the logic too, carrying the picker's current
      /// Value.
      /// </summary>
      private void OnValueChanged(object sender, System.EventArgs e)
      {
         System.DateTime newValue =
            (baseControl as System.Windows.Forms.DateTimePicker).Value;
         this.OnBaseControlEvent(this,
            new Autodesk.Pelvotor.Gui.Events.DateTimeArgs(
               Autodesk.Pelvotor.Gui.Events.DateTimeArgs.EventType.ValueChanged,
               newValue));
      }

      /// <summary>
      /// The flag is always stored, but it only reaches ShowUpDown when the format is not Time. For
      /// example, with LongTime the picker is in Time format with ShowUpDown true, and setting
      /// SpinControl to false stores false but keeps the spinner. With ShortTime the picker uses
      /// Custom format, so the same call does turn the spinner off.
      /// </summary>
      bool SpinControl
      {         
         get
         {
            return m_show_spin;
         }
         set
         {
            System.Windows.Forms.DateTimePicker monthCalendar =
               (baseControl as System.Windows.Forms.DateTimePicker);
            m_show_spin = value;
            if(monthCalendar.Format != System.Windows.Forms.DateTimePickerFormat.Time)
            {
               monthCalendar.ShowUpDown = value;
            }
         }
      }

      /// <summary>
      /// The setter stores the value, resets ShowUpDown from SpinControl, and then maps the logical
      /// format to a picker format. Both time-only formats force ShowUpDown back on. The combined
      /// formats build a custom pattern from the current culture's patterns joined by three spaces.
      /// With invariant-culture patterns, ShortDateShortTime gives "MM/dd/yyyy   HH:mm". These
      /// patterns are read once, when Format is set.
      /// </summary>
      protected Autodesk.Pelvotor.Gui.Logic.DateTimeFormat Format
      {
         get
         {
            return m_format;
         }
         set
         {
            m_format = value;
            System.Windows.Forms.DateTimePicker monthCalendar =
               (baseControl as System.Windows.Forms.DateTimePicker);
            System.Globalization.DateTimeFormatInfo dtInfo =
               System.Globalization.DateTimeFormatInfo.CurrentInfo;

            // This reset must come before the switch so that the time cases can override it.
            monthCalendar.ShowUpDown = this.SpinControl;

            switch(m_format)
            {
               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.ShortDate :
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Short;
                  break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.LongDate :
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Long;
                  break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.ShortTime :
               {
                  string shortPattern = dtInfo.ShortTimePattern;
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                  monthCalendar.CustomFormat = shortPattern;
                  monthCalendar.ShowUpDown = true;
               }
               break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.LongTime :
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Time;
                  monthCalendar.ShowUpDown = true;
                  break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.LongDateShortTime :
               {
                  string longDatePattern = dtInfo.LongDatePattern;
                  string shortTimePattern = dtInfo.ShortTimePattern;
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                  monthCalendar.CustomFormat = string.Join("   ", longDatePattern, shortTimePattern);
               }
               break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.LongDateLongTime :
               {
                  string longDatePattern = dtInfo.LongDatePattern;
                  string longTimePattern = dtInfo.LongTimePattern;
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                  monthCalendar.CustomFormat = string.Join("   ", longDatePattern, longTimePattern);
               }
               break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.ShortDateShortTime :
               {
                  string shortDatePattern = dtInfo.ShortDatePattern;
                  string shortTimePattern = dtInfo.ShortTimePattern;
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                  monthCalendar.CustomFormat = string.Join("   ", shortDatePattern, shortTimePattern);
               }
               break;

               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.ShortDateLongTime :
               {
                  string shortDatePattern = dtInfo.ShortDatePattern;
                  string longTimePattern = dtInfo.LongTimePattern;
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                  monthCalendar.CustomFormat = string.Join("   ", shortDatePattern, longTimePattern);
               }
               break;

               // Uses whatever CustomFormat holds at this moment. A later CustomFormat assignment
               // updates the picker, because Format is then Custom.
               case Autodesk.Pelvotor.Gui.Logic.DateTimeFormat.Custom :
                  monthCalendar.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                  monthCalendar.CustomFormat = this.CustomFormat;
                  break;
            }
         }
      }

      /// <summary>
      /// The setter always stores the string. While Format is not Custom, the picker ignores it
      /// until Format later switches to Custom.
      /// </summary>
      protected string CustomFormat
      {
         get
         {
            return m_custom_format;
         }
         set
         {
            System.Windows.Forms.DateTimePicker monthCalendar =
               (baseControl as System.Windows.Forms.DateTimePicker);
            m_custom_format = value;
            if(this.Format == Logic.DateTimeFormat.Custom)
            {
               monthCalendar.CustomFormat = m_custom_format;
            }
         }
      }

      /// <summary>
      /// Spin starts off, and the format starts as LongDate, which matches the picker's default
      /// Long format. The custom pattern starts empty.
      /// </summary>
      private bool   m_show_spin;
      private Autodesk.Pelvotor.Gui.Logic.DateTimeFormat m_format = Logic.DateTimeFormat.LongDate;
      private string m_custom_format = string.Empty;
   }
}
