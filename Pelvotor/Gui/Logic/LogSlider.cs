using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A slider control wrapper that implements <see cref="LogRangeControl"/>.
  /// </summary>
  public class LogSlider : LogRangeControl
  {
    public LogSlider()
    {
      // Fixed size rather than auto-sized.
      AutoSize = false;
    }

    public NWOrientation Orientation
    {
      get
      {
        return m_orientation;
      }
      set
      {
        if (m_orientation != value)
        {
          m_orientation = value;
          OnLogicChanged(this, new OrientationChangedArgs(m_orientation));
        }
      }
    }

    public bool ShowTicks
    {
      get
      {
        return m_display_ticks;
      }
      set
      {
        if (m_display_ticks != value)
        {
          m_display_ticks = value;
          OnLogicChanged(this, new SliderArgs(SliderArgs.EventType.DisplayTicks, m_display_ticks));
        }
      }
    }

    public double TickInterval
    {
      get
      {
        return m_tick_interval;
      }
      set
      {
        if (m_tick_interval != value)
        {
          m_tick_interval = value;
          // The interval is sent as a boxed double in SliderArgs.Value.
          OnLogicChanged(this, new SliderArgs(SliderArgs.EventType.TickInterval, m_tick_interval));
        }
      }
    }

    private NWOrientation m_orientation;
    private bool m_display_ticks;
    /// <summary>
    /// A default of 1 means one tick per unit when ticks are shown.
    /// </summary>
    private double m_tick_interval = 1;
  }
  #region Slider Event Args

  /// <summary>
  /// Event arguments used to inform the implementation of the property changes.
  /// </summary>
  public class SliderArgs : System.EventArgs
  {
    /// <summary>
    /// Event types for our custom type.
    /// </summary>
    public enum EventType
    {
      /// <summary>
      /// Display ticks on the scrollbar.
      /// </summary>
      DisplayTicks,

      /// <summary>
      /// The interval between each occurrance of a tick mark.
      /// </summary>
      TickInterval
    }

    /// <summary>
    /// Creates a slider event of the specified type and with the supplied value.
    /// </summary>
    /// <param name="type">the type of this event</param>
    /// <param name="value">the value associated with the event</param>
    public SliderArgs(EventType type, object value)
    {
      this.Type = type;
      this.Value = value;
    }

    /// <summary>
    /// Gets or sets the event type of this <see cref="SliderArgs"/> instance.
    /// </summary>
    public EventType Type
    {
      get
      {
        return m_type;
      }
      set
      {
        m_type = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of this <see cref="SliderArgs"/> instance.
    /// </summary>
    public object Value
    {
      get
      {
        return m_value;
      }
      set
      {
        // Boxed values are compared by reference, so an equal value in a new box is still
        // assigned.
        if (m_value != value)
        {
          m_value = value;
        }
      }
    }

    private EventType m_type;

    private object m_value;
  }

  #endregion
}
