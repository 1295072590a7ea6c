/*
 * Base for wrappers over one XmlElement that finds a named attribute or child element, creating it
 * in the owner document when missing, so derived setters can write values straight into the XML.
 */
using System;
using System.Xml;

using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public abstract class NWXmlNode
  {
    private XmlElement element;

    public NWXmlNode(XmlElement fromNode)
    {
      element = fromNode;
    }

    public XmlElement Element
    {
      get { return element; }
    }

    /// <summary>
    /// Returns the existing attribute, or a new empty one appended to the element.
    /// </summary>
    public XmlAttribute GetAttribute(string property)
    {
      XmlAttribute node = null;
      if (Element.HasAttribute(property))
        node = Element.Attributes[property];

      if (node == null)
      {
        XmlDocument doc = Element.OwnerDocument;
        node = doc.CreateAttribute(property);
        Element.Attributes.Append(node);
      }
      return node;
    }

    public XmlNode GetPropertyNode(string property)
    {
      int index = 0;
      XmlNode node = null;
      
      // Stops at the first case-insensitive name match; the XmlNodeList indexer yields null past
      // the last child, which ends the loop, so a childless element goes straight to creation.
      for (XmlNode pNodes = Element.ChildNodes[index];
        (pNodes != null) && (node == null);
        pNodes = Element.ChildNodes[++index])
      {
        if ( pNodes.LocalName.Equals(property, StringComparison.OrdinalIgnoreCase))
          node = pNodes;
      }

      if (node == null)
      {
        XmlDocument doc = Element.OwnerDocument;
        XmlElement newpNode = doc.CreateElement(property);
        Element.AppendChild(newpNode);
        node = newpNode;
      }
      return node;
    }
  }
}
