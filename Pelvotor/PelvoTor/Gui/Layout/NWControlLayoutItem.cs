/*
 * Layout entry pairing a name and a layout type with its own layout and cell property objects.
 * Every constructor funnels through the string constructor, so each item ends up with a name:
 * either the one given or a fresh GUID string. The layout type can only be set during
 * construction, while the name and both property objects stay replaceable afterwards.
 */
using System;

using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Layout
{
  /// <summary>
  /// Holds layout information for a particular item in a LogLayoutBase derived
  /// control that implements IControlLayout
  /// </summary>
  public class NWControlLayoutItem
    : IControlLayoutItem
  {
    #region Class Members

    private string m_name = string.Empty;
    private LayoutProperties m_layoutProps = new LayoutProperties();
    private CellProperties m_cellProps = new CellProperties();
    private ControlLayoutType m_type;

    #endregion // Class Members

    #region Construction

    /// <summary>
    /// Leaves the layout type at the enum's default value.
    /// </summary>
    public NWControlLayoutItem()
      : 
      this(string.Empty)
    {
    }

    public NWControlLayoutItem(ControlLayoutType itemType)
      :
      this(string.Empty)
    {
      m_type = itemType;
    }

    /// <summary>
    /// A null or empty name is replaced by a new GUID string, so unnamed items still get distinct
    /// names.
    /// </summary>
    public NWControlLayoutItem(string itemName)
    {
      if (!string.IsNullOrEmpty(itemName))
      {
        Name = itemName;
      }
      else
      {
        Name = System.Guid.NewGuid().ToString();
      }
    }

    public NWControlLayoutItem(string itemName, ControlLayoutType itemType)
      :
      this(itemName)
    {
      m_type = itemType;

    }

    /// <summary>
    /// Throws NullReferenceException if logic is null, because its Name is read before the body
    /// runs.
    /// </summary>
    public NWControlLayoutItem(ILogicalControl logic)
      :
      this(logic.Name)
    {
      m_type = ControlLayoutType.LogicalControl;
    }

    protected NWControlLayoutItem(ILogicalControl logic, ControlLayoutType itemType)
      :
      this(logic)
    {
      m_type = itemType;
    }

    #endregion // Construction

    #region IControlLayoutItem

    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    public ControlLayoutType LayoutType
    {
      get { return m_type; }
    }

    public LayoutProperties LayoutProperties
    {
      get { return m_layoutProps; }
      set { m_layoutProps = value; }
    }

    public CellProperties CellProperties
    {
      get { return m_cellProps; }
      set { m_cellProps = value; }
    }

    #endregion // IControlLayoutItem
  }
}
