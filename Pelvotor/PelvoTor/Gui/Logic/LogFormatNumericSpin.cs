using PelvoTor.clr;
using PelvoTor.Gui.Physical;

namespace PelvoTor.Gui.Logic
{
  /// <summary>
  /// Logical version of a spin control that displays a number, with its format determined by
  /// external properties.
  /// </summary>
  public class LogFormatNumericSpin : LogNumericSpin
  {
    #region Private data

    /// <summary>
    /// While true, unit setters store values but do not push a format update.
    /// </summary>
    private bool m_updating;
    private eUnitType m_mode;
    private LcOaUnit.Linear m_linear_working;
    private LcOaUnit.Linear m_linear_display;
    /// <summary>
    /// Angular units start in degrees; linear units and mode start at their enum defaults.
    /// </summary>
    private LcOaUnit.Angular m_angular_working = LcOaUnit.Angular.Degrees;
    private LcOaUnit.Angular m_angular_display = LcOaUnit.Angular.Degrees;

    #endregion

    #region Construction

    public LogFormatNumericSpin()
    {
      AutoSize = false;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Tells the control to ignore format changes until EndEditPreferences is called.
    /// </summary>
    public void BeginEditPreferences()
    {
      m_updating = true;
    }
    /// <summary>
    /// Stop ignoring format changes, refresh the display.
    /// </summary>
    public void EndEditPreferences()
    {
      // Always raises one update, even if nothing changed while editing.
      m_updating = false;
      UpdateDisplay();
    }

    /// <summary>
    /// Sends the full current format to the physical control as a UnitFormatArgs.
    /// </summary>
    private void UpdateDisplay()
    {
      OnLogicChanged(this, new UnitFormatArgs(Mode, LinearWorkingUnit, LinearDisplayUnit,
                                              AngularWorkingUnit, AngularDisplayUnit));
    }
    #endregion

    #region Properties

    /// <summary>
    /// The mode for the format to determine whether it's in Linear or Angle mode.
    /// </summary>
    public eUnitType Mode
    {
      get
      {
        return m_mode;
      }
      set
      {
        // Unlike the unit setters, changing Mode never raises an update by itself; it takes effect
        // on the next unit change or EndEditPreferences.
        m_mode = value;
      }
    }
    /// <summary>
    /// The working unit for the format in Linear mode.
    /// </summary>
    public LcOaUnit.Linear LinearWorkingUnit
    {
      get
      {
        return m_linear_working;
      }
      set
      {
        // Setting the same value raises no update.
        if (m_linear_working != value)
        {
          m_linear_working = value;
          if (!m_updating) { UpdateDisplay(); }
        }
      }
    }
    /// <summary>
    /// The display unit for the format in Linear mode.
    /// </summary>
    public LcOaUnit.Linear LinearDisplayUnit
    {
      get
      {
        return m_linear_display;
      }
      set
      {
        if (m_linear_display != value)
        {
          m_linear_display = value;
          if (!m_updating) { UpdateDisplay(); }
        }
      }
    }
    /// <summary>
    /// The working unit for the format in Angle mode.
    /// </summary>
    public LcOaUnit.Angular AngularWorkingUnit
    {
      get
      {
        return m_angular_working;
      }
      set
      {
        if (m_angular_working != value)
        {
          m_angular_working = value;
          if (!m_updating) { UpdateDisplay(); }
        }
      }
    }
    /// <summary>
    /// The display unit for the format in Angle mode.
    /// </summary>
    public LcOaUnit.Angular AngularDisplayUnit
    {
      get
      {
        return m_angular_display;
      }
      set
      {
        if (m_angular_display != value)
        {
          m_angular_display = value;
          if (!m_updating) { UpdateDisplay(); }
        }
      }
    }

    #endregion
  }
}
