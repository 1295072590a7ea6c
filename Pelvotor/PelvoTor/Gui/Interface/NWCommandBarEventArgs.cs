/*
 * Event data for a command bar change, passed through NWCommandBarEventHandler with the changed
 * container as the sender. It holds the kind of change and the old and new values.
 */
using System;
namespace PelvoTor.Gui.Interface
{
  public class NWCommandBarEventArgs : EventArgs
  {
    private NWCommandBarEventType m_event_type;
    /// <summary>
    /// The values are typed object so that one class fits every event kind; a handler must cast
    /// them to the type that the kind implies.
    /// </summary>
    private object m_old_value;
    private object m_new_value;
    public NWCommandBarEventArgs(NWCommandBarEventType type,
      object oldvalue, object newvalue)
    {
      this.EventType = type;
      this.OldValue = oldvalue;
      this.NewValue = newvalue;
    }
    public NWCommandBarEventType EventType
    {
      get
      {
        return m_event_type;
      }

      set
      {
        m_event_type = value;
      }
    }
    public object OldValue
    {
      get
      {
        return m_old_value;
      }

      set
      {
        m_old_value = value;
      }
    }
    public object NewValue
    {
      get
      {
        return m_new_value;
      }

      set
      {
        m_new_value = value;
      }
    }
  }
}
