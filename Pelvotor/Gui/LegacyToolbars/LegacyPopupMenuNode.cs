using System;
using System.Xml;
using System.Drawing;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  /// <summary>
  /// A wrapper class over an <see cref="XmlNode"/> instance that allows the node to be
  /// treated like a XML version of a <see cref="LegacyPopupMenu"/>.
  /// </summary>
  public class LegacyPopupMenuNode : NWXmlNode
  {
    private LegacyPopupMenuProperties m_properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="LegacyPopupMenuNode"/> class.
    /// </summary>
    public LegacyPopupMenuNode(XmlElement fromNode) : base (fromNode)
    {
    }

    /// <summary>
    /// Fills the cache on first access. ButtonMenu and Customize come from attributes, and Icon and
    /// Accel from child elements; defaults are SplitDropDown, customizable, no icon and no
    /// accelerator.
    /// </summary>
    public LegacyPopupMenuProperties Properties
    {
      get
      {
        if (String.IsNullOrEmpty(m_properties.Id))
        {
          m_properties.Id = Element.Attributes[LegacyToolbarDocument.IdAttribute].Value;
          m_properties.Accelerator = '\x0';
          m_properties.ButtonMenuStyle = ButtonMenuStyle.Standard;
          m_properties.AllowCustomize = true;
          m_properties.Icon = string.Empty;

          if (Element.Attributes[LegacyToolbarDocument.ButtonMenuAttribute] != null)
          {
            // Not guarded: an unknown style name throws.
            m_properties.ButtonMenuStyle = (ButtonMenuStyle)Enum.Parse(typeof(ButtonMenuStyle), Element.Attributes[LegacyToolbarDocument.ButtonMenuAttribute].Value);
          }

          if (Element.Attributes[LegacyToolbarDocument.CustomizeAttribute] != null)
          {
            m_properties.AllowCustomize = bool.Parse(Element.Attributes[LegacyToolbarDocument.CustomizeAttribute].Value);
          }

          for (int i = 0; i < Element.ChildNodes.Count; i++)
          {
            XmlNode child = Element.ChildNodes[i];
            if (!String.IsNullOrEmpty(child.InnerText))
            {
              if (child.LocalName.Equals(LegacyToolbarDocument.IconProperty, StringComparison.OrdinalIgnoreCase))
              {
                m_properties.Icon = child.InnerText;
              }
              else if (child.LocalName.Equals(LegacyToolbarDocument.AccelProperty, StringComparison.OrdinalIgnoreCase))
              {

                // The presence of an Accel child element triggers the read, but the value is taken
                // from the Accel attribute. A missing attribute or text longer than one character
                // falls back to '\0'.
                try
                {
                  m_properties.Accelerator = char.Parse(Element.Attributes[LegacyToolbarDocument.AccelAttribute].Value);
                }
                catch
                {
                  // '\0' means no accelerator, the same as the default.
                  m_properties.Accelerator = '\x0';
                }
              }
            }
          }
        }
        return m_properties;
      }
    }

    /// <summary>
    /// Gets the unique identifier of the <see cref="LegacyPopupMenu"/>.
    /// </summary>
    public string Id
    {
      get { return Properties.Id; }
    }

    /// <summary>
    /// Gets or sets the button menu style of the <see cref="LegacyPopupMenu"/>.
    /// </summary>
    public ButtonMenuStyle ButtonMenu
    {
      get { return Properties.ButtonMenuStyle; }
      set
      {
        m_properties.ButtonMenuStyle = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.ButtonMenuAttribute);
        if (node != null) node.Value = value.ToString();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the user has authority to customize the <see cref="LegacyPopupMenu"/>.
    /// </summary>
    public bool AllowCustomize
    {
      get { return Properties.AllowCustomize; }
      set
      {
        m_properties.AllowCustomize = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.CustomizeAttribute);
        if (node != null) node.Value = value.ToString();
      }
    }

    public string Icon
    {
      get { return Properties.Icon; }
      set
      {
        m_properties.Icon = value;
        XmlNode node = GetPropertyNode(LegacyToolbarDocument.IconProperty);
        if (node != null) node.InnerText = value;
      }
    }

    public char Accelerator
    {
      get { return Properties.Accelerator; }
      set
      {
        m_properties.Accelerator = value;
        // Written as an attribute, which the getter reads back only when an Accel child element
        // with text also exists.
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.AccelAttribute);
        if (node != null) node.Value = value.ToString();
      }
    }
  }
}
