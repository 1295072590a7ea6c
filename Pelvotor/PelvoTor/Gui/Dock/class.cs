/*
 * Holds the saved layout of a dock window so it can be written to and read from XML. An abstract
 * base stores the window's ID, docked and floating size and location, dock position, and closed
 * and auto-hide flags in plain backing fields. A concrete subclass adds child control layouts
 * keyed by their LayoutId. Its window constructor seeds the ID from the window's name and both
 * sizes from its default size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Layout;

namespace PelvoTor.Gui.Dock
{
  #region NWDockWndBaseLayout

  /// <summary>
  /// This class implements the IWndLayout interface and adds the Closed member.
  /// To implement an IWndLayout class from scratch you would just have to 
  /// implement IWndLayout adding the new Closed item.
  /// </summary>
  public abstract class NWDockWndBaseLayout : IDockWindowLayout
  {
    public NWDockWndBaseLayout()
    {
    }

    #region IWndLayout Members

    /// <summary>
    /// The name of the layout
    /// </summary>
    [XmlAttribute("ID")]
    public string LayoutId
    {
      get { return m_id; }
      set { m_id = value; }
    }
    public Size Size
    {
      get
      {
        return m_size;
      }
      set
      {
        m_size = value;
      }
    }
    public Point Location
    {
      get
      {
        return m_location;
      }
      set
      {
        m_location = value;
      }
    }

    public Point FloatingLocation
    {
      get
      {
        return m_floating_location;
      }
      set
      {
        m_floating_location = value;
      }
    }

    public Size FloatingSize
    {
      get
      {
        return m_floating_size;
      }
      set
      {
        m_floating_size = value;
      }
    }

    public bool Closed
    {
      get
      {
        return m_closed;
      }
      set
      {
        m_closed = value;
      }
    }

    public DockPosition DockPosition
    {
      get
      {
        return m_dock_pos;
      }
      set
      {
        m_dock_pos = value;
      }
    }

    public bool AutoHide
    {
      get
      {
        return m_autohide;
      }
      set
      {
        m_autohide = value;
      }
    }

    private string m_id;
    private Size m_size;
    private Point m_location;
    private Point m_floating_location = Point.Empty;
    private Size m_floating_size = Size.Empty;
    private bool m_closed;
    private DockPosition m_dock_pos;
    private bool m_autohide;
    #endregion
  }

  #endregion

  #region NWDockWindowLayout
  [XmlRoot("DockWindow")]
  public class NWDockWindowLayout : NWDockWndBaseLayout, IInternalLayout
  {
    public NWDockWindowLayout()
    {
    }

    /// <summary>
    /// Needs a non-null window; Location, DockPosition and the flags keep their field defaults.
    /// </summary>
    public NWDockWindowLayout(IDockWindow wnd)
    {
      LayoutId = wnd.Name;
      Size = wnd.DefaultSize;
      FloatingSize = wnd.DefaultSize;
    }

    public void AddLayout(NWDialogControlLayout child)
    {
      // Assigning through the indexer replaces an existing child with the same LayoutId instead of
      // throwing as Add would; a null LayoutId throws.
      m_child_layouts[child.LayoutId] = child;
    }

    [XmlElement("ChildControl")]
    public NWDialogControlLayout[] ChildLayouts
    {
      get
      {
        // The array is a fresh copy, so editing it does not change the stored children.
        NWDialogControlLayout[] result = new NWDialogControlLayout[m_child_layouts.Count];
        int i = 0;
        foreach (NWDialogControlLayout layout in m_child_layouts.Values)
        {
          result[i] = layout;
          i++;
        }
        return result;
      }
      set
      {
        // A null array, as the serializer may pass, leaves the current children untouched instead
        // of clearing them.
        if (value == null)
          return;
        m_child_layouts.Clear();
        foreach (NWDialogControlLayout layout in value)
        {
          // If the array holds duplicate IDs, the last one wins; for example, two entries with ID
          // A leave a single child.
          m_child_layouts[layout.LayoutId] = layout;
        }
      }
    }
    private Dictionary<string, NWDialogControlLayout> m_child_layouts = new Dictionary<string, NWDialogControlLayout>();
  }
  #endregion
}
