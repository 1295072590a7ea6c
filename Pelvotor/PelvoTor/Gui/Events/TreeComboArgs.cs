/*
 * Event argument telling which tree combo setting changed, with its new value as an untyped
 * object; LogTreeCombo fills it with the tree control or a drop-down size.
 */
using System;

namespace PelvoTor.Gui.Events
{
  public class TreeComboArgs
      : EventArgs
  {
    public enum EventType
    {
      TreeChange = 0,
      DropDownWidth,
      DropDownHeight,
    }
    
    #region Class Members

    private EventType m_type;
    private object m_value;

    #endregion // Class Members

    #region Construction

    /// <summary>
    /// Chains to the type-only constructor, so Value stays null unless given here.
    /// </summary>
    public TreeComboArgs(EventType type, object value)
      :
      this(type)
    {
      Value = value;
    }

    public TreeComboArgs(EventType type)
    {
      Type = type;
    }
    
    #endregion // Construction

    #region Public Properties

    public EventType Type
    {
      get { return m_type; }
      set { m_type = value; }
    }

    public object Value
    {
      get { return m_value; }
      set { m_value = value; }
    }

    #endregion // Public Properties
  }
}
