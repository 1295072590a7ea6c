using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Color = Autodesk.Pelvotor.Api.Color;
using IDataObject = System.Windows.IDataObject;

namespace Autodesk.Pelvotor.Gui.Utilities
{
   using PelvoTor.clr;
   /// <summary>
   /// Contains a synchonisation lock that can be queries using the
   /// IsLocked property
   /// </summary>
   public class LockableEventDeduplication
       : EventDeduplication
   {
      public Lockable UpdateLock { get; private set; }
      public LockableEventDeduplication()
      {
         UpdateLock = new Lockable();
      }
      private bool m_needs_lock = false;
      protected override void OnTriggered()
      {
         base.OnTriggered();
         if (!m_needs_lock)
         {
            // Once set, the flag stays set until the deduplicated call runs, so a lock seen by any
            // trigger in a burst is honoured.
            m_needs_lock = UpdateLock.IsLocked;
         }
      }

      protected override void DeDuplicatedCallAction()
      {
         if (m_needs_lock)
         {
            using (UpdateLock.Lock())
            {
               base.DeDuplicatedCallAction();
            }
            // Cleared only after the call, so triggers during it still see the flag set.
            m_needs_lock = false;
         }
         else
         {
            base.DeDuplicatedCallAction();
         }
      }
   }

   /// <summary>
   /// Handles deduplication of events that are triggered by events of high
   /// frequency, calling a dispatcher event only after some time has elapsed.
   /// </summary>
   public class EventDeduplication
   {
      private Dispatcher m_dispatcher = null;
      private int m_last_change = 0;
      private int m_last_invoke = 0;
      public event EventHandler Action;

      public EventDeduplication()
      {
         // Taken from the current WPF application, so construction needs a running Application and
         // all callbacks run on its UI thread.
         m_dispatcher = System.Windows.Application.Current.Dispatcher;
         m_last_change = 0;
         m_last_invoke = 0;
      }

      public void Trigger(object sender, EventArgs e)
      {
         m_last_change++;
         OnTriggered();
         // Render priority lets the burst of triggers queue before any callback runs.
         m_dispatcher.BeginInvoke((System.Action)(() =>
            {
               m_last_invoke++;
               PerCallAction();
               // Only the queued call whose count matches the latest trigger runs the action;
               // earlier ones in a burst run just the per-call step. Three triggers give counts 1,
               // 2, 3 and only the third fires.
               if (m_last_invoke == m_last_change)
               {
                  DeDuplicatedCallAction();
               }
            }),
            DispatcherPriority.Render);
      }

      protected virtual void OnTriggered()
      {
      }

      protected virtual void DeDuplicatedCallAction()
      {
         if (Action != null)
         {
            Action(this, EventArgs.Empty);
         }
      }

      protected virtual void PerCallAction()
      {
      }
   }

   /// <summary>
   /// A class to hold all the formatting strings that are specific to Timeliner
   /// </summary>
   public static class TimelinerFormatting
   {
      /// <summary>
      /// Formats a DateTime according to the current DateTimeFormat
      /// </summary>
      /// <param name="dateTime">The DateTime you want to format</param>
      /// <returns>The formatted string</returns>
      public static string GetFormattedDateTime(DateTime dateTime)
      {
         return dateTime.ToString(TimelinerFormatting.DateTimeFormat);
      }

      /// <summary>
      /// The default format to use to display DateTimes
      /// </summary>
      public static string DateTimeFormat
      {
         get
         {
            string format = m_default_datetime_format;

            // Read if the User wants to see the time or not
            bool enableTime = false;
            // The user's chosen format is used only if the time option reads; otherwise the
            // default date and time format is returned.
            bool enableTimeOptionSuccessfullyRead =
               LcUOption.TryGetBoolean(m_option_enable_time,
                                                   ref enableTime);

            if (enableTimeOptionSuccessfullyRead)
            {
               NamedConstant namedConstName =
                  LcUOption.GetName(m_option_date_format).GetPtr();

               // Read which format the user has chosen
               int dateFormatId = namedConstName.Value;
               // The option's value indexes the supported formats, so it must stay within 0 to 7.
               format = m_date_format[dateFormatId];

               // Append time if needed
               if (enableTime)
               {
                  bool enableSeconds = false;
                  LcUOption.TryGetBoolean(
                     m_option_enable_seconds,
                     ref enableSeconds);

                  // The standard "d" cannot take a suffix, so it is swapped for the standard "G"
                  // or "g" pattern; custom patterns get the culture's time pattern appended.
                  switch (format)
                  {
                     case "d":
                        if (enableSeconds)
                           format = "G"; // longDateTimePattern
                        else
                           format = "g"; // generalDateTimePattern
                        break;
                     default:
                        string timePattern;
                        if (enableSeconds == true)
                        {
                           timePattern = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                        }
                        else
                        {
                           timePattern = DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                        }
                        format = format + " " + timePattern;
                        break;
                  }
               }
            }

            return format;
         }
      }

      /// <summary>
      /// The format to use when editing
      /// </summary>
      /// <remarks>
      /// Since parsing is tuned with English as the base language, we want to have a
      /// format version that is culture independent, which a few of the default
      /// format codes don't have. This field holds the old code or the matching culture
      /// dependent code for when we are in edit mode
      /// </remarks>
      public static string DateTimeEditFormat
      {
         get
         {
            string format = DateTimeFormat;

            // Standard single-letter codes are spelled out as the culture's patterns so editing
            // uses an explicit format; custom patterns pass through.
            switch (format)
            {
               case "d":
                  format = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                  break;
               case "g":
                  format = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " +
                           DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                  break;
               case "G":
                  format = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " +
                           DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                  break;
            }
            return format;
         }
      }

      /// <summary>
      /// The default format to use to display Dates (DateTime objects with a zero time component)
      /// </summary>
      public static string DateFormat
      {
         get
         {
            string format = m_default_date_format;

            // Only read the chosen format if the Options can be read
            bool enableTime = false;
            bool enableTimeOptionSuccessfullyRead =
               LcUOption.TryGetBoolean(
                  m_option_enable_time,
                  ref enableTime);

            // Reading the time option is only a check that the options can be read; its value is
            // unused here.
            if (enableTimeOptionSuccessfullyRead)
            {
               NamedConstant namedConstName =
                  LcUOption.GetName(m_option_date_format).GetPtr();

               // Read which format the user has chosen
               int dateFormatId = namedConstName.Value;
               format = m_date_format[dateFormatId];
            }

            return format;
         }
      }

      // Internal strings for reading format options
      static string m_option_date_format = "tools.lctimeliner.date_format";
      static string m_option_enable_time = "tools.lctimeliner.enable_time";
      static string m_option_enable_seconds = "tools.lctimeliner.enable_seconds";
      static string m_default_date_format = "d"; // default date format for when cannot read in the Options
      static string m_default_datetime_format = "g"; // default date+time format for when cannot read in the Options

      // The different formats we support
      static string[] m_date_format = {
                                         "d", // Date pattern only, culture-dependant
                                         "M/d/yyyy", // Date pattern only, culture-agnostic US-style
                                         "dd/MM/yyyy", // Date pattern only, culture-agnostic UK-style
                                         "yyyy/MM/dd", // Date pattern only, culture-agnostic China-style
                                         "d MMM yyyy",  // Date pattern only, culture-agnostic d MMM-style
                                         "ddd M/d/yy",  // Date pattern only, culture-agnostic ddd M/d/yy-style
                                         "ddd dd/MM/yy",  // Date pattern only, culture-agnostic ddd dd/MM/yy-style
                                         "ddd d MMM yy"  // Date pattern only, culture-agnostic ddd d MMM yy-style
                                      };
   }
}
