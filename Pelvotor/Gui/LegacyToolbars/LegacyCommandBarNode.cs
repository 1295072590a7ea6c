using System;
using System.Xml;
using System.Drawing;
using System.Globalization;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  /// <summary>
  /// A wrapper class over an <see cref="XmlNode"/> instance that allows the node to be
  /// treated like a XML version of a <see cref="LegacyToolbar"/>.
  /// </summary>
  public class LegacyCommandBarNode : NWXmlNode
  {
    private LegacyToolbarProperties m_properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="LegacyCommandBarNode"/> class.
    /// </summary>
    public LegacyCommandBarNode(XmlElement fromNode) : base (fromNode)
    {
    }

    /// <summary>
    /// Fills the cache on first access from child elements. Properties with no child or empty text
    /// keep defaults such as no dock, row 0, an empty position and size, and hidden.
    /// </summary>
    public LegacyToolbarProperties Properties
    {
      get
      {
        if (String.IsNullOrEmpty(m_properties.Id))
        {
          m_properties.Id = Element.Attributes[LegacyToolbarDocument.IdAttribute].Value;
          m_properties.Title = string.Empty;
          m_properties.Dock = DockPosition.None;
          m_properties.Row = 0;
          m_properties.Position = Point.Empty;
          m_properties.FloatSize = Size.Empty;
          m_properties.Visible = false;

          for (int i = 0; i < Element.ChildNodes.Count; i++)
          {
            XmlNode child = Element.ChildNodes[i];
            // Empty child elements are skipped, so elements created empty by GetPropertyNode do
            // not overwrite the defaults.
            if (!String.IsNullOrEmpty(child.InnerText))
            {
              if (child.LocalName.Equals(LegacyToolbarDocument.TitleProperty, StringComparison.OrdinalIgnoreCase))
              {
                m_properties.Title = child.InnerText;
              }
              else if (child.LocalName.Equals(LegacyToolbarDocument.DockProperty, StringComparison.OrdinalIgnoreCase))
              {
                // Not guarded: an unknown dock name throws ArgumentException.
                m_properties.Dock = (DockPosition)Enum.Parse(typeof(DockPosition), child.InnerText);
              }
              else if (child.LocalName.Equals(LegacyToolbarDocument.RowProperty, StringComparison.OrdinalIgnoreCase))
              {
                // Parsed with the invariant culture to match the setter, so a saved file reads
                // back the same under any locale.
                m_properties.Row = int.Parse(child.InnerText, CultureInfo.InvariantCulture);
              }
              else if (child.LocalName.Equals(LegacyToolbarDocument.PositionProperty, StringComparison.OrdinalIgnoreCase))
              {
                // Position and FloatSize are passed by ref into the struct field, so the converter
                // writes the cached value directly.
                Converter.StringToPoint(child.InnerText, out m_properties.Position);
              }
              else if (child.LocalName.Equals(LegacyToolbarDocument.FloatSizeProperty, StringComparison.OrdinalIgnoreCase))
              {
                Converter.StringToSize(child.InnerText, out m_properties.FloatSize);
              }
              else if (child.LocalName.Equals(LegacyToolbarDocument.VisibleProperty, StringComparison.OrdinalIgnoreCase))
              {
                // bool.Parse accepts only "True" or "False", ignoring case; other text throws.
                m_properties.Visible = bool.Parse(child.InnerText);
              }
            }
          }
        }
        return m_properties;
      }
    }

    /// <summary>
    /// Gets the unique identifier of the <see cref="LegacyToolbar"/>.
    /// </summary>
    public string Id
    {
      get { return Properties.Id; }
    }

    /// <summary>
    /// Gets or sets the title of the <see cref="LegacyToolbar"/>.
    /// </summary>
    public string Title
    {
      get { return Properties.Title; }
      set
      {
        m_properties.Title = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.TitleProperty);
        if (node != null) node.InnerText = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="DockPosition"/> of the <see cref="LegacyToolbar"/>.
    /// </summary>
    public DockPosition Dock
    {
      get { return Properties.Dock; }
      set
      {
        m_properties.Dock = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.DockProperty);
        if (node != null) node.InnerText = value.ToString();
      }
    }

    /// <summary>
    /// Gets or sets the row in which the <see cref="LegacyToolbar"/> is docked.
    /// </summary>
    public int Row
    {
      get { return Properties.Row; }
      set
      {
        m_properties.Row = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.RowProperty);
        // Written with the invariant culture so the getter's int.Parse can read it back.
        if (node != null) node.InnerText = value.ToString(CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Gets or sets the position of the <see cref="LegacyToolbar"/>, when it is a 
    /// floating toolbar.
    /// </summary>
    public Point Position
    {
      get { return Properties.Position; }
      set
      {
        m_properties.Position = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.PositionProperty);
        if (node != null)
        {
          string tmp;
          // Uses the same converter pair as the getter, so the text round-trips.
          Converter.PointToString(value, out tmp);
          node.InnerText = tmp;
        }
      }
    }

    /// <summary>
    /// Gets or sets the size of the <see cref="LegacyToolbar"/>, when it is a 
    /// floating toolbar.
    /// </summary>
    public Size FloatSize
    {
      get { return Properties.FloatSize; }
      set
      {
        m_properties.FloatSize = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.FloatSizeProperty);
        if (node != null)
        {
          string tmp;
          Converter.SizeToString(value, out tmp);
          node.InnerText = tmp;
        }
      }
    }

    /// <summary>
    /// Gets or sets a values indicating whether the <see cref="LegacyToolbar"/> is currently
    /// visible or hidden.
    /// </summary>
    public bool Visible
    {
      get { return Properties.Visible; }
      set
      {
        m_properties.Visible = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.VisibleProperty);
        if (node != null) node.InnerText = value.ToString();
      }
    }
  }
}
