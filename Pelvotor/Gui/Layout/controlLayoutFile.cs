using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Collections.Generic;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Layout
{
  /// <summary>
  /// This class represents the parent class for all types of Dialog Layouts.
  /// XML serialization is used to define the structure of the layout document.
  /// </summary>
  public abstract class NWDialogControlLayout : IDialogControlLayout
  {
    /// <summary>
    /// Layout id, which is the same as the UI id.
    /// </summary>
    [XmlAttribute("ID")]
    public string LayoutId
    {
      get
      {
        return m_id;
      }
      set
      {
        m_id = value;
      }
    }

    #region Private Members
    private string m_id;
    #endregion
  }

  /// <summary>
  /// This class represents the layout for a dialog.
  /// </summary>
  [XmlRoot("DialogLayout")]
  public class NWDialogLayout : NWDialogControlLayout, IWndLayout, IInternalLayout
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public NWDialogLayout()
      : base()
    { }


    /// <summary>
    /// Gets or sets the dialog size.
    /// </summary>
    public System.Drawing.Size Size
    {
      get { return m_size; }
      set { m_size = value; }
    }

    /// <summary>
    /// Gets or sets the dialog location.
    /// </summary>
    public System.Drawing.Point Location
    {
      get { return m_location; }
      set { m_location = value; }
    }

    /// <summary>
    /// Each child is written as a ChildControl element of its runtime type. That type must be
    /// registered with NWLayoutDocument, or serialization fails.
    /// </summary>
    [XmlElement("ChildControl")]
    public NWDialogControlLayout[] ChildLayouts
    {
      get 
      {
        // Children are kept in a dictionary keyed by LayoutId, so the array order is the
        // dictionary's order, not a chosen order.
        NWDialogControlLayout[] ret = new NWDialogControlLayout[m_child_layouts.Count];
        int index = 0;
        foreach (NWDialogControlLayout layout in m_child_layouts.Values)
        {
          ret[index] = layout;
          ++index;
        }
        return ret;
      }
      set
      {
        // Setting null is ignored. A later child with the same LayoutId replaces an earlier one,
        // so three children where two share an ID leave two entries.
        if (value == null) return;
        m_child_layouts.Clear();
        foreach (NWDialogControlLayout child in value)
        {
          m_child_layouts[child.LayoutId] = child;
        }
      }
    }

    /// <summary>
    /// Method to add an internal dialog control layout to the pool of internal layouts supported.
    /// </summary>
    /// <param name="child">Internal dialog control layout added</param>
    public void AddLayout(NWDialogControlLayout child)
    {
      // Replaces any existing child with the same LayoutId. A null LayoutId throws, because it is
      // used as a dictionary key.
      m_child_layouts[child.LayoutId] = child;
    }

    Size m_size;
    Point m_location;
    #region Private Members
    private Dictionary<string, NWDialogControlLayout> m_child_layouts = new Dictionary<string, NWDialogControlLayout>();
    #endregion
  }

  /// <summary>
  /// Sub-class of NWDialogControlLayout, which records the splitter position of a
  /// GUI Control that contains a splitter.
  /// </summary>
  public class DialogSplitterLayout : NWDialogControlLayout
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public DialogSplitterLayout()
      : base()
    { }

    /// <summary>
    /// Gets or sets the splitter distance of visible splitter within the dialog control.
    /// </summary>
    public int SplitterDistance
    {
      get { return m_splitter_distance; }
      set { m_splitter_distance = value; }
    }

    #region Private Members
    private int m_splitter_distance;
    #endregion
  }

  /// <summary>
  /// Sub-class of NWDialogControlLayout, which records the column widths of a
  /// GUI Control that contains columns.
  /// </summary>
  public class DialogColumnControlLayout : NWDialogControlLayout
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public DialogColumnControlLayout()
      : base()
    { }

    /// <summary>
    /// Get or set an array of column widths within the dialog control
    /// </summary>
    [XmlElement("Column")]
    public DialogColumn[] Columns
    {
      get 
      {
        DialogColumn[] ret = new DialogColumn[m_columns.Count];
        int index = 0;
        foreach (DialogColumn col in m_columns.Values)
        {
          ret[index] = col;
          ++index;
        }
        return ret;
      }
      set
      {
        if (value == null) return;
        m_columns.Clear();
        foreach (DialogColumn col in value)
        {
          // Columns are keyed by Index, so a duplicate index keeps the last width given.
          m_columns[col.Index] = col;
        }
      }
    }

    /// <summary>
    /// Method to add a column
    /// </summary>
    /// <param name="index">Index of the column</param>
    /// <param name="width">Width of the column in pixels</param>
    public void AddColumn(int index, int width)
    {
      DialogColumn col = new DialogColumn(index, width);
      m_columns[index] = col;
    }

    #region Private Members
    private Dictionary<int, DialogColumn> m_columns = new Dictionary<int, DialogColumn>();
    #endregion
  }

  /// <summary>
  /// This class represents a column in a dialog control, which has more than just column.  It is used
  /// to record the index of the column and the pixel width it occupies.  This class is defined to support
  /// XML serialization.
  /// </summary>
  public class DialogColumn
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public DialogColumn()
    { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="index">Column index</param>
    /// <param name="width">Pixel width of column</param>
    public DialogColumn(int index, int width)
    {
      Index = index;
      Width = width;
    }

    /// <summary>
    /// Get or set the index of the column
    /// </summary>
    [XmlAttribute("Index")]
    public int Index
    {
      get { return m_index; }
      set { m_index = value; }
    }

    /// <summary>
    /// Get or set the pixel width of the column
    /// </summary>
    [XmlAttribute("Width")]
    public int Width
    {
      get { return m_width; }
      set { m_width = value; }
    }

    #region Private Members
    private int m_index;
    private int m_width;
    #endregion
  }
}
