using System;
using System.Xml;
using System.Globalization;
using PelvoTor.Gui.Utilities;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using System.Drawing;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    ///          Represents a generic container node, in the command definition tree.
    ///          
    ///          Used to handle all container commands - it simply wraps around the
    ///          XML node.
    /// </summary>
    public class NWCommandContainerNode : NWXmlNode
    {
        /// <summary>
        /// Value-type struct; an empty Id marks it as not yet loaded from XML.
        /// </summary>
        private ContainerProperties properties;

        /// <summary>
        ///          Creates a new node out of an existing XML node.
        /// </summary>
        /// <param name="fromNode">The node to wrap around as container node.</param>
        public NWCommandContainerNode(XmlElement fromNode)
            : base(fromNode)
        {
            // Do nothing yet - this is just a wrapper.
        }

        /// <summary>
        ///          Gets the properties of this container as a single struct.
        ///          
        /// Remarks
        ///          
        ///          This property also initializes the internal properties field.
        /// </summary>
        public ContainerProperties Properties
        {
            // Loads the cache lazily on first read; afterwards the XML is not read again, so edits
            // made straight to the XML are not seen here.
            get
            {
                // If not yet initialized.
                if (string.IsNullOrEmpty(properties.Id))
                {
                    // Add all the properties from the current node to the
                    // properties structure.
                    properties.Id = Element.Attributes[NWCommandDocument.IdAttribute].Value;

                    // Set some default values
                    properties.Title = string.Empty;
                    // Defaults apply to any property whose node is missing or has empty text.
                    properties.Dock = DockPosition.None;
                    properties.Row = 0;
                    properties.Position = Point.Empty;
                    properties.FloatSize = Size.Empty;
                    properties.Visible = false;

                    // Nodes are read in document order, so if a property appears twice the last
                    // non-empty one wins.
                    for (int i = 0; i < Element.ChildNodes.Count; ++i)
                    {
                        XmlNode prop = Element.ChildNodes[i];

                        // Empty nodes are skipped so that nodes created empty by GetPropertyNode
                        // keep the defaults. Malformed text such as a Row of "x" throws from
                        // Parse.
                        if (!string.IsNullOrEmpty(prop.InnerText))
                        {
                            if (prop.LocalName.Equals(NWCommandDocument.TitleProperty, StringComparison.OrdinalIgnoreCase))
                                this.properties.Title = prop.InnerText;
                            else if (prop.LocalName.Equals(NWCommandDocument.DockProperty, StringComparison.OrdinalIgnoreCase))
                                this.properties.Dock = (DockPosition)Enum.Parse(typeof(DockPosition), prop.InnerText);
                            else if (prop.LocalName.Equals(NWCommandDocument.RowProperty, StringComparison.OrdinalIgnoreCase))
                                this.properties.Row = int.Parse(prop.InnerText, CultureInfo.InvariantCulture);
                            else if (prop.LocalName.Equals(NWCommandDocument.PositionProperty, StringComparison.OrdinalIgnoreCase))
                                Converter.StringToPoint(prop.InnerText, out this.properties.Position);
                            else if (prop.LocalName.Equals(NWCommandDocument.FloatSizeProperty, StringComparison.OrdinalIgnoreCase))
                                Converter.StringToSize(prop.InnerText, out this.properties.FloatSize);
                            else if (prop.LocalName.Equals(NWCommandDocument.VisibleProperty, StringComparison.OrdinalIgnoreCase))
                                this.properties.Visible = bool.Parse(prop.InnerText);
                        }
                    }
                }

                // Returns a copy of the struct, so changing the returned value does not touch this
                // node.
                return properties;
            }
        }
        
        /// <summary> The ID of the contaner as given in the database. </summary>
        /// <value>
        ///          The ID of the container object.
        /// </value>
        public string Id
        {
            get
            {
                return Properties.Id;
            }
        }

        /// <summary> The title of the container. </summary>
        /// <value>
        ///          The title of the container.
        /// </value>
        public string Title
        {
            get
            {
                return Properties.Title;
            }
            set
            {
                // Writes the cached field directly rather than through Properties. If nothing was
                // loaded yet, the next Properties read still sees an empty Id and reloads, so the
                // XML written below is read back.
                properties.Title = value;
                // Creates the property element if it does not exist, so a setter always adds or
                // updates exactly one node.
                XmlNode node = GetPropertyNode(NWCommandDocument.TitleProperty);

                if (node != null)
                {
                    node.InnerText = value;
                }
            }
        }

        /// <summary> The dock position of the container. </summary>
        /// <value>
        ///          The dock position of the container.
        /// </value>
        public DockPosition Dock
        {
            get
            {
                return Properties.Dock;
            }
            set
            {
                properties.Dock = value;
                XmlNode node = GetPropertyNode(NWCommandDocument.DockProperty);

                if (node != null)
                {
                    // Enum name text, which is the form Enum.Parse reads back in the getter.
                    node.InnerText = value.ToString();
                }
            }
        }

        /// <summary> Gets or sets the preferred row for the container. </summary>
        /// <value>
        ///          The row number, in the given dock position.
        /// </value>
        public int Row
        {
            get
            {
                return Properties.Row;
            }
            set
            {
                properties.Row = value;
                XmlNode node = GetPropertyNode(NWCommandDocument.RowProperty);

                if (node != null)
                {
                    // Invariant culture matches the int.Parse used in the getter, so the value
                    // round-trips on any locale.
                    node.InnerText = value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary> Gets or sets the position of the container. </summary>
        /// <value>
        ///          The position of the container.
        /// </value>
        public Point Position
        {
            get
            {
                return Properties.Position;
            }
            set
            {
                properties.Position = value;
                XmlNode node = GetPropertyNode(NWCommandDocument.PositionProperty);

                if (node != null)
                {
                    string strPoint;
                    // Must use the same format that StringToPoint parses when the cache is loaded.
                    Converter.PointToString(value, out strPoint);
                    node.InnerText = strPoint;
                }
            }
        }

        /// <summary> Gets/sets the floating size of the container. </summary>
        public Size FloatSize
        {
            get
            {
                return Properties.FloatSize;
            }
            set
            {
                properties.FloatSize = value;
                XmlNode node = GetPropertyNode(NWCommandDocument.FloatSizeProperty);

                if (node != null)
                {
                    string strSize;
                    // Must use the same format that StringToSize parses when the cache is loaded.
                    Converter.SizeToString(value, out strSize);
                    node.InnerText = strSize;
                }
            }
        }

        /// <summary> Gets/sets the visibility of the container. </summary>
        public bool Visible
        {
            get
            {
                return Properties.Visible;
            }
            set
            {
                properties.Visible = value;
                XmlNode node = GetPropertyNode(NWCommandDocument.VisibleProperty);
                if (node != null)
                {
                    // Writes "True" or "False", which bool.Parse accepts when the value is read
                    // back.
                    node.InnerText = value.ToString();
                }
            }
        }
    }
}
