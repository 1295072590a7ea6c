namespace PelvoTor.Gui.Logic
{
  /// <summary>
  /// Adds orientation and a large step; each setter raises OnLogicChanged only when the value
  /// actually changes.
  /// </summary>
  public class LogSlider : LogRangeControl
  {
    #region Constructor

    public LogSlider() : base()
    {
      AutoSize = false;
    }
    #endregion
    
    #region Public Accessors
    

    /// <summary>
    /// Get or set the orientation of the range control elements
    /// </summary>
    public Interface.NWOrientation Orientation
    {
      get { return orientation;}
      set
      {
        // Setting the same value again raises no event.
        if (orientation != value)
        {
          orientation = value;
          OnLogicChanged(this, new Events.OrientationChangedArgs(orientation));
        }
      }
    }

    /// <summary>
    /// Get or set the large step to change towards minimum or maximum.
    /// Section on blank area on scrollbar
    /// </summary>
    public double LargeStepSize
    {
      get
      {
        return largeStep;
      }
      set
      {
        // This is exact double equality, so any change however small raises the event.
        if (largeStep != value)
        {
          largeStep = value;
          OnLogicChanged(this, new Events.StepChangeArgs(largeStep, Events.StepChangeArgs.EventType.Large));
        }
      }
    }
    #endregion

    #region members
    private Interface.NWOrientation orientation;
    private double largeStep;
    #endregion
  }
}
