/*
 * Declares the timeliner's user options under the tools.lctimeliner set, and exposes their values
 * through static properties that query the LcUOption store on every access, so changes show up at
 * once. DefineOptions registers each option with its default and must run before stored values are
 * read from the user profile; UndefineOptions removes the registrations on unload. OptionsChanged
 * has no storage of its own, and handlers go straight onto the interop layer's global options
 * event.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.InteropHelper;

namespace Autodesk.Pelvotor.Timeliner
{
  using LcUOption = PelvoTor.clr.LcUOption;
  using LcUOptValueEnabler = PelvoTor.clr.LcUOptValueEnabler;
  using LcUOptInt32RangeValidator = PelvoTor.clr.LcUOptInt32RangeValidator;

  static class Options
  {
    /// <summary>
    /// Set root rather than an option: the help id and the locked flag are applied to the whole
    /// group under this prefix.
    /// </summary>
    private static readonly string m_option_root = "tools.lctimeliner";
    private static readonly string m_option_date_format = "tools.lctimeliner.date_format";
    private static readonly string m_option_enable_time = "tools.lctimeliner.enable_time";
    private static readonly string m_option_enable_seconds = "tools.lctimeliner.enable_seconds";
    private static readonly string m_option_auto_select_attached = "tools.lctimeliner.auto_select_attached";
    private static readonly string m_option_enable_find = "tools.lctimeliner.enable_find";
    private static readonly string m_option_allow_edit_invalid_dates = "tools.lctimeliner.allow_edit_invalid_dates";

    // Working hours.
    private static readonly string m_option_working_hours_start = "tools.lctimeliner.working_hours_start";
    private static readonly string m_option_working_hours_end   = "tools.lctimeliner.working_hours_end";

    // Reporting of data import issues.
    private static readonly string m_option_report_import_warnings = "tools.lctimeliner.report_import_warnings";

    internal static void DefineOptions()
    {
      LcUOption.DefineName(m_option_date_format, new NamedConstant(0, "DATE_FORMAT_NAME"));
      LcUOption.DefineBoolean(m_option_enable_time, false);
      // Tied to the enable_time option having the value true through an LcUOptValueEnabler, so
      // seconds only matter alongside times.
      LcUOption.DefineBoolean(m_option_enable_seconds, false, LcUOptionSetProfile.ePROFILE_NORMAL, 0, "", new LcUOptValueEnabler("enable_time", VariantData.FromBoolean(true)));
      LcUOption.DefineBoolean(m_option_auto_select_attached, false);
      // Hidden profile keeps this out of the normal options list; it is changed in code through
      // the AllowInvalidDateCellEdit setter.
      LcUOption.DefineBoolean(m_option_allow_edit_invalid_dates, false, LcUOptionSetProfile.ePROFILE_HIDDEN);

      // Hours are whole numbers validated into 0 to 23, so a default of 9 and 17 means a 9:00 to
      // 17:00 working day.
      LcUOption.DefineInt32(m_option_working_hours_start, 9, LcUOptionSetProfile.ePROFILE_NORMAL, 0, "", new LcUOptInt32RangeValidator(0, 23));
      LcUOption.DefineInt32(m_option_working_hours_end, 17, LcUOptionSetProfile.ePROFILE_NORMAL, 0, "", new LcUOptInt32RangeValidator(0, 23));

      LcUOption.DefineBoolean(m_option_report_import_warnings, true, LcUOptionSetProfile.ePROFILE_NORMAL, 0, "");

      LcUOption.SetHelpIdForSet(m_option_root, "option_TOOLS_TIMELINER");
      LcUOption.DefineSetFlags(m_option_root, LcUOptionSetUserFlag.eFLAG_LOCKED);
    }

    /// <summary>
    /// Removes registrations in roughly the reverse order of DefineOptions.
    /// </summary>
    internal static void UndefineOptions()
    {
      LcUOption.Undefine(m_option_report_import_warnings);

      LcUOption.Undefine(m_option_working_hours_end);
      LcUOption.Undefine(m_option_working_hours_start);

      LcUOption.Undefine(m_option_allow_edit_invalid_dates);
      LcUOption.Undefine(m_option_auto_select_attached);
      LcUOption.Undefine(m_option_enable_time);
      LcUOption.Undefine(m_option_date_format);
    }

    /// <summary>
    /// Adding or removing a handler here changes the subscription on GlobalOptionsChanged, so
    /// handlers must be removed the same way to be released.
    /// </summary>
    internal static event EventHandler<EventArgs> OptionsChanged
    {
      add { MainDocumentInteropExtensions.GlobalOptionsChanged += value; }
      remove { MainDocumentInteropExtensions.GlobalOptionsChanged -= value; }
    }

    internal static bool EnableTime
    {
      get
      {
        return LcUOption.GetBoolean(m_option_enable_time);
      }
    }

    internal static bool EnableFind
    {
      get
      {
        return LcUOption.GetBoolean(m_option_enable_find);
      }
    }

    internal static bool AutoSelectAttached
    {
      get
      {
        return LcUOption.GetBoolean(m_option_auto_select_attached);
      }
    }

    /// <summary>
    /// The only property with a setter; the value written is what every later get returns.
    /// </summary>
    internal static bool AllowInvalidDateCellEdit
    {
      get
      {
        return LcUOption.GetBoolean(m_option_allow_edit_invalid_dates);
      }
      set
      {
        LcUOption.SetBoolean(m_option_allow_edit_invalid_dates, value);
      }
    }

    /// <summary>
    /// Validation at definition keeps this and WorkingHoursEnd within 0 to 23.
    /// </summary>
    internal static int WorkingHoursStart
    {
      get { return LcUOption.GetInt32(m_option_working_hours_start); }
    }

    internal static int WorkingHoursEnd
    {
      get { return LcUOption.GetInt32(m_option_working_hours_end); }
    }

    internal static bool ReportImportWarnings
    {
      get { return LcUOption.GetBoolean(m_option_report_import_warnings); }
    }
  }
}
