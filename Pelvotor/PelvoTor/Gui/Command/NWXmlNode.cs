using System;
using System.Xml;

using PelvoTor.Gui.Utilities;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    ///          The base for all other XML tree node classes.
    ///          
    ///          This class provides an wrapper around <see cref="System.Xml.XmlNode"/>
    ///          objects which define a command (or a group, or a popup or a container).
    ///          It adds functionality over then "normal" XmlNode interface.
    /// </summary>
    public abstract class NWXmlNode
    {
        /// <summary>
        /// Set once in the constructor; every property read and write goes to this element.
        /// </summary>
        private XmlElement element;

        /// <summary> The wrapped XmlElement. </summary>
        /// <value>
        ///     System.Xml.XmlElement instance.
        /// </value>
        public XmlElement Element
        {
            get
            {
                return element;
            }
        }

        /// <summary>
        ///          Creates a wrapper around an XmlElement.
        /// </summary>
        /// <param name="fromNode">The node to be wrapped.</param>
        public NWXmlNode(XmlElement fromNode)
        {
            // The wrapper keeps a reference to the element, so later edits through it change the
            // caller's document.
            element = fromNode;
        }

        /// <summary>
        ///          Gets a child nodes of this element by name.
        /// </summary>
        /// <param name="property">The name of the child that should be returned.</param>
        /// <returns>
        ///          The found child if it exists, a new one if it doesent (possibly empty).
        /// </returns>
        public XmlNode GetPropertyNode(string property)
        {
            // Search for the property node name in the child items.
            int iNode = 0;
            XmlNode propNode = null;
            
            // ChildNodes indexer returns null once the index passes the last child, which ends the
            // loop; the loop also stops at the first match, so a duplicate property node is never
            // seen.
            for (XmlNode iChild = Element.ChildNodes[iNode]; 
                 iChild != null && propNode == null;
                 iChild = Element.ChildNodes[++iNode])
            {
                // Case-insensitive match, so "Title" and "title" name the same property.
                if (iChild.LocalName.Equals(property, StringComparison.OrdinalIgnoreCase))
                    propNode = iChild;
            }

            // Create empty if not exists.
            if (propNode == null)
            {
                // When no child matches, an empty element is created and appended, so a lookup
                // changes the document even if nothing is written to it.
                XmlDocument document = Element.OwnerDocument;
                XmlElement newElement = document.CreateElement(property);
                Element.AppendChild(newElement);
                propNode = newElement;
            }

            // Never null: either the first matching child or the newly appended element.
            return propNode;
        }
    }
}
