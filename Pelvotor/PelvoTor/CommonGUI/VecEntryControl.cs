/*
 * Edits a three-component vector in three numeric boxes. The display mode comes from which unit
 * field is set: a linear unit means Linear, an angular unit means Angular, and neither means
 * NoScale. The Value getter parses each box for the current mode, and the setter formats each
 * component the same way. SetUnitsLinear reads the vector before changing units and writes it back
 * afterwards, so the numbers on screen follow the new unit. Static helpers parse boxes directly
 * and build the axis and colour label arrays from resources once, then cache them.
 */
using System.Windows.Forms;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.View;
using PelvoTor.Gui;
using PelvoTor.clr;
using PelvoTor.Gui.Interface;

namespace PelvoTor.CommonGUI
{
  public class VecEntryControl : MultiEntryControlT<LogNumericBox>
  {
    public enum eBarMode
    {
      NoScale, Linear, Angular
    }

    LcOaUnit.Linear m_world_unit;
    /// <summary>
    /// When both this and m_angular_unit are None, BarMode is NoScale.
    /// </summary>
    LcOaUnit.Linear m_display_unit = LcOaUnit.Linear.eUnitNone;
    LcOaUnit.Angular m_angular_unit = LcOaUnit.Angular.eAUnitNone;
    bool m_use_file_units;

    public VecEntryControl()
      : base(3)
    {
      InternalSpacing = false;
      // File units are enabled by default only if a file-unit interface exists when the control is
      // built.
      m_use_file_units = UnitUtils.FileUnitInterface != null;
    }

    public LcLVec3f Value
    {
      get
      {
        LcLVec3f value = new LcLVec3f();
        eBarMode mode = BarMode;
        for (int i = 0; i != 3; ++i)
        {
          double local = 0;
          switch (mode)
          {
            case eBarMode.NoScale:
              // If parsing fails, TryParse sets local to 0, so a bad box gives a 0 component.
              double.TryParse(Controls[i].Text, out local);
              break;
            case eBarMode.Linear:
              // The text is read using both the world unit and the chosen display linear unit.
              local = UnitUtils.ReadLocalisedNumber(Controls[i].Text, m_world_unit, m_display_unit);
              break;
            case eBarMode.Angular:
              // Angular text is read against radians and the chosen angular unit.
              local = UnitUtils.ReadLocalisedNumber(Controls[i].Text, LcOaUnit.Angular.eAUnitRad, m_angular_unit);
              break;
          }
          value.Set(i, local);
        }
        return value;
      }
      set
      {
        eBarMode mode = BarMode;
        for (int i = 0; i != 3; ++i)
        {
          double internalValue = value.GetValue(i);
          string str = "";

          switch (mode)
          {
            case eBarMode.NoScale:
              str = internalValue.ToString();
              break;
            case eBarMode.Linear:
              str = UnitUtils.PrintLocalisedNumber(internalValue, m_world_unit);
              break;
            case eBarMode.Angular:
              str = UnitUtils.PrintLocalisedNumberAngular(internalValue);
              break;
          }

          Controls[i].Text =  str;
        }
      }
    }
    public eBarMode BarMode
    {
      get
      {
        // Linear is checked first, but the unit setters clear the other field, so normally only
        // one of them is set.
        if (m_display_unit != LcOaUnit.Linear.eUnitNone)
          return eBarMode.Linear;
        else if (m_angular_unit != LcOaUnit.Angular.eAUnitNone)
          return eBarMode.Angular;
        else
          return eBarMode.NoScale;
      }
    }

    public static VecEntryControl CreateFromExisting(LogNumericBox[] controls, LogLabel[] labels, LogLabel units)
    {
      // Null entries are replaced inside the caller's own arrays, so the caller also sees the new
      // controls.
      for (int i = 0; i != controls.Length; ++i)
        if (controls[i] == null)
          controls[i] = new LogNumericBox();
      for (int i = 0; i != controls.Length; ++i)
        if (labels[i] == null)
          labels[i] = new LogLabel();
      if (units == null)
        units = new LogLabel();

      return new VecEntryControl(controls, labels, units);
    }

    public bool UseFileUnits 
    {
      get
      {
        // Both the flag and a current interface are required, so setting this to true has no
        // effect while no interface exists.
        return m_use_file_units && UnitUtils.FileUnitInterface != null;
      }
      set
      {
        m_use_file_units = value;
      }
    }

    protected VecEntryControl(LogNumericBox[] controls, LogLabel[] captions, LogLabel unit_label)
      : base(controls, captions, unit_label)
    {
      m_use_file_units = UnitUtils.FileUnitInterface != null;
    }

    public void Clear()
    {
      foreach (LogTextBox box in Controls)
      {
        box.Text = "";
      }
    }

    #region Static Methods
    /// <summary>
    /// Return in the current units. The file is not being used.
    /// Returned value will be 0 if the controls could not parse as doubles.
    /// </summary>
    static public LcLVec3f ParseVec(LogNumericBox[] controls)
    {
      LcLVec3f value = new LcLVec3f();
      for (int i = 0; i != 3; ++i)
      {
        double local = 0;
        // The result of TryParseValue is not checked, and only the first three boxes are read.
        controls[i].TryParseValue(out local);
        value.Set(i, (double)local);
      }
      return value;
    }

    static public string[] XYZLabels
    {
      get
      {
        // The prefix becomes part of the resource key, for example "c" looks up
        // GenericGUI_Axis_cX, cY and cZ.
        return GetLabels("", ref s_XYZLabels);
      }
    }
    static string[] s_XYZLabels;

    static public string[] cXYZLabels
    {
      get
      {
        return GetLabels("c", ref s_cXYZLabels);
      }
    }
    static string[] s_cXYZLabels;

    static public string[] oXYZLabels
    {
      get
      {
        return GetLabels("o", ref s_oXYZLabels);
      }
    }
    static string[] s_oXYZLabels;

    static public string[] RGBLabels
    {
      get
      {
        if (s_oRGBLabels == null)
        {
          s_oRGBLabels = new string[3];
          s_oRGBLabels[0] = NWString.GetResString("GenericGUI_Color_r");
          s_oRGBLabels[1] = NWString.GetResString("GenericGUI_Color_g");
          s_oRGBLabels[2] = NWString.GetResString("GenericGUI_Color_b");
        }
        return s_oRGBLabels;
      }
    }
    static string[] s_oRGBLabels;

    static public string[] BlankLabels
    {
      get
      {
        if (s_blankLabels == null)
          s_blankLabels = new string[]{" "," "," "};
        return s_blankLabels;
      }
    }
    static string[] s_blankLabels; //For a separator

    #endregion

    #region Stuff for the VecEntryBar popup

    public void SetUnitsLinear(LcOaUnit.Linear unit)
    {
      // Clearing the angular unit makes BarMode report Linear once the display unit is set below.
      m_angular_unit = LcOaUnit.Angular.eAUnitNone;

      // The default enum value is used as the world unit unless file units are in use.
      LcOaUnit.Linear Worldunit = default(LcOaUnit.Linear);
      if (UseFileUnits)
        Worldunit = UnitUtils.FileUnitInterface.Units;

      // Nothing is changed when neither the unit nor the world unit differs, which avoids
      // reformatting text the user may be editing.
      if (m_display_unit == unit && Worldunit == m_world_unit)
        return;

      m_world_unit = Worldunit;

      // The vector is captured only if a linear unit was already active, and it is read while
      // m_display_unit still holds the old unit.
      LcLVec3f vecxyz = null;
      if (m_display_unit != LcOaUnit.Linear.eUnitNone)
        vecxyz = Value;

      string label;
      LcOaUnit.GetUnitAbbreviation(unit, LcOaUnitProps.GetLinearFormatPref(), out label);
      Units = label;
      m_display_unit = unit;

      if (vecxyz != null)
        Value = vecxyz;
    }

    public void SetUnitsAngular(LcOaUnit.Angular unit)
    {
      // Clearing the linear unit makes BarMode report Angular; the text already in the boxes is
      // left as it is.
      m_display_unit = LcOaUnit.Linear.eUnitNone;

      string	label;
      LcOaUnit.GetUnitAbbreviation(unit, LcOaUnitProps.GetAngularFormatPref(), out label);
      Units = label;
      m_angular_unit = unit;
    }

    public void SetNoUnits()
    {
      m_display_unit = LcOaUnit.Linear.eUnitNone;
      m_angular_unit = LcOaUnit.Angular.eAUnitNone;
      Units = "";
    }

    public bool HasValidEntry()
    {
      // Each box must parse as a plain double in the current culture, so any empty box makes this
      // return false.
      double dummy = 0.0;
      foreach (LogNumericBox box in Controls)
        if (!(double.TryParse(box.Text, out dummy)))
          return false;
      return true;
    }

    public void UpdateUnits()
    {
      // Applies the current preference unit for the active mode again, for example after the
      // preference has changed.
      UpdateModeAs(BarMode);
    }

    public void UpdateModeAs(eBarMode mode)
    {
      switch (mode)
      {
        case eBarMode.NoScale:
          SetNoUnits();
          break;
        case eBarMode.Angular:
          SetUnitsAngular(LcOaUnitProps.GetAngularUnitPref());
          break;
        case eBarMode.Linear:
          SetUnitsLinear(LcOaUnitProps.GetLinearUnitPref());
          break;
      }
    }
    #endregion

    //Common code
    static string[] GetLabels(string prefix, ref string[] into)
    {
      // Each array passed by ref is filled on first use only, and later calls return the same
      // instance.
      if (into == null)
      {
        into = new string[] {
          NWString.GetResString("GenericGUI_Axis_" + prefix + "X"),
          NWString.GetResString("GenericGUI_Axis_" + prefix + "Y"),
          NWString.GetResString("GenericGUI_Axis_" + prefix + "Z"), };
      }
      return into;
    }
  }
}
