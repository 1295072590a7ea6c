/*
 * Exposes a command entry of the legacy toolbar XML as typed values: the first read of Properties
 * fills a cached record from the element's attributes, with defaults for absent ones, and each
 * setter updates that cache and writes the value back through GetAttribute, which creates a
 * missing attribute.
 */
using System;
using System.Xml;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class ToolbarCommandNode : NWXmlNode
  {
    private ToolbarCommandProperties m_properties;

    public ToolbarCommandNode(XmlElement fromNode) : base (fromNode)
    {
    }

    public ToolbarCommandProperties Properties
    {
      get
      {
        // An empty cached Id means nothing is loaded yet, so loading runs on first read; if the
        // reference attribute's value is itself empty, loading repeats on every read. The element
        // must carry that attribute, as its Value is read unchecked.
        if (String.IsNullOrEmpty(m_properties.Id))
        {
          m_properties.Id = Element.Attributes[LegacyToolbarDocument.CommandRefId].Value;
          m_properties.CustomText = string.Empty;
          m_properties.Style = NWCommandStyle.Default;
          m_properties.ControlClass = string.Empty;
          m_properties.ControlType = ControlCommandType.Embedded;
          m_properties.AllowCustomize = true;

          if (Element.Attributes[LegacyToolbarDocument.CustomTextAttribute] != null)
            m_properties.CustomText = Element.Attributes[LegacyToolbarDocument.CustomTextAttribute].Value;

          if (Element.Attributes[LegacyToolbarDocument.ControlAttribute] != null)
            m_properties.ControlClass = Element.Attributes[LegacyToolbarDocument.ControlAttribute].Value;

          if (Element.Attributes[LegacyToolbarDocument.ControlTypeAttribute] != null)
          {
            // A value that names no member falls back to Embedded instead of failing the whole
            // load; this Enum.Parse overload is case-sensitive.
            try
            {
              m_properties.ControlType = (ControlCommandType)Enum.Parse(typeof(ControlCommandType), Element.Attributes[LegacyToolbarDocument.ControlTypeAttribute].Value);
            }
            catch
            {
              m_properties.ControlType = ControlCommandType.Embedded;
            }
          }

          if (Element.Attributes[LegacyToolbarDocument.CustomStyleAttribute] != null)
          {
            try
            {
              m_properties.Style = (NWCommandStyle)Enum.Parse(typeof(NWCommandStyle), Element.Attributes[LegacyToolbarDocument.CustomStyleAttribute].Value);
            }
            catch
            {
              m_properties.Style = NWCommandStyle.Default;
            }
          }

          if (Element.Attributes[LegacyToolbarDocument.CustomizeAttribute] != null)
          {
            // Unlike the enum attributes this is not guarded, so text other than True or False (in
            // any case) makes bool.Parse throw.
            m_properties.AllowCustomize = bool.Parse(Element.Attributes[LegacyToolbarDocument.CustomizeAttribute].Value);
          }
        }
        return m_properties;
      }
    }

    public string Id
    {
      get { return Properties.Id; }
    }

    public string CustomText
    {
      get { return Properties.CustomText; }
      set
      {
        // Setters write the cache without loading it first; because they also write the attribute,
        // a later first read that loads from the XML still returns the new value.
        m_properties.CustomText = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.CustomTextAttribute);
        if (node != null) node.Value = value.ToString();
      }
    }

    public string ControlClass
    {
      get { return Properties.ControlClass; }
      set
      {
        m_properties.ControlClass = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.ControlAttribute);
        if (node != null) node.Value = value;
      }
    }

    public ControlCommandType ControlType
    {
      get { return Properties.ControlType; }
      set
      {
        m_properties.ControlType = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.ControlTypeAttribute);
        // The enum name is written, which the Enum.Parse in Properties reads back.
        if (node != null) node.Value = value.ToString();
      }
    }

    public NWCommandStyle Style
    {
      get { return Properties.Style; }
      set
      {
        m_properties.Style = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.CustomStyleAttribute);
        if (node != null) node.Value = value.ToString();
      }
    }

    public bool AllowCustomize
    {
      get { return Properties.AllowCustomize; }
      set
      {
        m_properties.AllowCustomize = value;
        XmlAttribute node = GetAttribute(LegacyToolbarDocument.CustomizeAttribute);
        // bool.ToString writes True or False, the forms bool.Parse accepts.
        if (node != null) node.Value = value.ToString();
      }
    }
  }
}
