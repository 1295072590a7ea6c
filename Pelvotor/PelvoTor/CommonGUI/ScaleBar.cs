using System;
using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI
{
  // ------------------------------------------------------- ScaleBar

  public class ScaleBar : EntryControlBar
  {
    private VecEntryControl m_scale;

    public ScaleBar()
      : base(NWString.GetResString("GenericGUI_Bar_Scale"), true)
    {
      Init();
    }

    public ScaleBar(bool capture)
      : base(NWString.GetResString("GenericGUI_Bar_Scale"), capture)
    {
      Init();
    }

    // ------------------------------------------------------- Access To Float Elements

    public ILogicalControl FloatControlLabel(Int32 index)
    {
      return m_scale.Captions[index];
    }

    public ILogicalControl FloatControl(Int32 index)
    {
      return m_scale.Controls[index];
    }

    private void Init()
    {
      // The vector bar is added in Init so both constructors build the same X, Y, Z fields.
      m_scale = AddVecBar(VecEntryControl.XYZLabels);
    }

    #region Public Properties

    public clr.LcLVec3f Value
    {
      get { return m_scale.Value; }
      set { m_scale.Value = value; }
    }

    #endregion
  }

  // ------------------------------------------------------- ScaleCenterBar

  /// <summary>
  /// Just subclasses ScaleBar, but allows a centre to be specified as well
  /// </summary>
  public class ScaleCenterBar : ScaleBar
  {
    private VecEntryControl m_center;

    /// <summary>
    /// The centre bar is added after the scale bar from the base constructor, so it appears below
    /// it; false is passed as capture.
    /// </summary>
    public ScaleCenterBar() : base(false)
    {
      m_center = AddVecBar(VecEntryControl.XYZLabels);
    }

    #region Public Properties

    public clr.LcLVec3f Center
    {
      get { return m_center.Value; }
      set
      {
        // The mode is set to linear before the value, so the centre is treated as a length rather
        // than a scale factor.
        m_center.UpdateModeAs(VecEntryControl.eBarMode.Linear);
        m_center.Value = value;
      }
    }

    public VecEntryControl CenterControl
    {
      get { return m_center; }
    }

    #endregion

  }

  // ------------------------------------------------------- UnitUtils

  public static class UnitUtils
  {
    public static IFileUnits FileUnitInterface
    {
      get { return m_units_iface; }
      set { m_units_iface = value; }
    }

    public static double UserDecimalPlacesEpsilon
    {
      get
      {
        Int32 decimal_places = clr.LcOaUnitProps.GetDecimalPlacesPref();
        // One unit in the last shown decimal place, e.g. 3 decimal places gives 0.001.
        return Math.Pow(0.1, decimal_places);
      }
    }

    public static String PrintLocalisedNumberAngular(double v)
    {
      String str;
      clr.LcOaUnit.Angular disp = clr.LcOaUnitProps.GetAngularUnitPref();
      // Angles are taken in radians and turned into the user's preferred angular unit before
      // printing.
      v = clr.LcOaUnit.Convert(v, clr.LcOaUnit.Angular.kRadians, disp);
      clr.LcOaUnit.PrettyPrint(v, disp, out str);

      return str;
    }

    /// <summary>
    /// This is a method of convenience - it provides a simplification for
    /// displaying a number with units - you get back a string that is localised
    /// including the units for display
    /// </summary>
    public static String PrintLocalisedNumber(double v, clr.LcOaUnit.Linear v_unit)
    {
      double conv = clr.LcOaUnit.Convert(v, v_unit, clr.LcOaUnitProps.GetLinearUnitPref());
      String st;
      clr.LcOaUnit.PrettyPrint(conv, clr.LcOaUnitProps.GetLinearUnitPref(), out st);

      return st;
    }

    /// <summary>
    /// read a localised number, and shift it into a locally correct scale - so,
    /// eltree's scale stored in meters, NwManage's stored in mm, read in like this,
    /// passes out something you can use
    /// </summary>
    public static double ReadLocalisedNumber(String str, clr.LcOaUnit.Angular v_unit,
                                             clr.LcOaUnit.Angular disp_unit)
    {
      double converted = ParseReplaceThousands(str);
      if(v_unit != disp_unit)
        return clr.LcOaUnit.Convert(converted, disp_unit, v_unit);
      else
        return converted;
    }

    public static double ReadLocalisedNumber(String str, clr.LcOaUnit.Linear v_unit,
                                             clr.LcOaUnit.Linear disp_unit)
    {
      double converted = ParseReplaceThousands(str);
      if(v_unit != disp_unit)
        return clr.LcOaUnit.Convert(converted, disp_unit, v_unit);
      else
        return converted;
    }

    /// <summary>
    /// Parse the incoming string, first stripping thousand seps (only checks
    /// local separator for doing this)
    /// </summary>
    private static double ParseReplaceThousands(String str)
    {
      // Null or empty text reads as 0 rather than failing.
      if(String.IsNullOrEmpty(str))
        return 0.0;

      // The local thousands separator is looked up once and cached for the life of the process.
      if(m_local_thousand_sep == null)
        m_local_thousand_sep = clr.LcUStringBufferFormat.GetLocalizedThousandSep();

      // Only the local separator is removed, so a different one is left for ParseInput to handle.
      str = str.Replace(m_local_thousand_sep, "");
      double converted = clr.LcOaUnit.ParseInput(str);

      return converted;
    }

    private static IFileUnits m_units_iface;
    private static String m_local_thousand_sep;
  }
}
