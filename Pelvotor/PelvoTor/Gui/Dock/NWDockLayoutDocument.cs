using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using PelvoTor.Gui.Layout;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Utilities;

namespace PelvoTor.Gui.Dock
{
    /// <summary>
    /// XML document that stores the dock layout
    /// </summary>
    public class NWDockLayoutDocument : XmlDocument
    {
        /// <summary>
        /// XML node Label that marks the dock configuration
        /// </summary>
        public static readonly string DockingLayoutNode = "DockingLayout";
        /// <summary>
        /// XML node Label that marks a dock window layout
        /// </summary>
        public static readonly string DockWindowNode = "DockWindow";
        /// <summary>
        /// XML node Label that holds the dock window's unique identifier
        /// </summary>
        public static readonly string DockWindowIdNode = "ID";
        /// <summary>
        /// XML node Label that marks a dock group layout
        /// </summary>
        public static readonly string DockGroupNode = "DockGroup";
        /// <summary>
        /// XML node Label that marks a dock group's type
        /// </summary>
        public static readonly string GroupTypeNode = "GroupType";
        /// <summary>
        /// XML node Label that marks an active tab index
        /// </summary>
        public static readonly string ActiveTabNode = "ActiveTabIndex";
        /// <summary>
        /// XML node Label that marks a dock window list
        /// </summary>
        public static readonly string DockWindowListNode = "DockWindowList";
        /// <summary>
        /// XML node Label that marks a location
        /// </summary>
        public static readonly string LocationNode = "Location";
        /// <summary>
        /// XML node Label that marks a size
        /// </summary>
        public static readonly string SizeNode = "Size";
        /// <summary>
        /// XML node Label that marks a floating location
        /// </summary>
        public static readonly string FloatLocationNode = "FloatingLocation";
        /// <summary>
        /// XML node Label that marks a floating size
        /// </summary>
        public static readonly string FloatSizeNode = "FloatingSize";
        /// <summary>
        /// XML node Label that marks a window closed state
        /// </summary>
        public static readonly string ClosedNode = "Closed";
        /// <summary>
        /// XML node Label that marks a window dock position
        /// </summary>
        public static readonly string DockPositionNode = "DockPosition";
        /// <summary>
        /// XML node Label that marks a window auto-hidden
        /// </summary>
        public static readonly string AutoHideNode = "AutoHide";

        /// <summary>
        /// XML file path
        /// </summary>
        private string file = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public NWDockLayoutDocument() : base() { }

        /// <summary>
        /// Constructor that loads the dock layout document that is at the specified filepath
        /// </summary>
        /// <param name="filepath">Where the XML is located on disk</param>
        public NWDockLayoutDocument(string filepath)
        {
            if (File.Exists(filepath))
            {
                Filepath = filepath;
                // Clearing the resolver stops external entities and DTDs in the file from being
                // fetched during Load.
                XmlResolver = null;
                Load(filepath);

                // The root must be a DockingLayout element, or its first child must be one;
                // anything else is rejected.
                if (RootLayout == null)
                {
                    throw new Exception("Invalid dock layout document");
                }

                // Comments are removed so that later walks over ChildNodes, and the XmlSerializer
                // input, contain no comment nodes.
                RemoveCommentNodes(RootLayout);
            }
        }

        /// <summary>
        /// Constructor that loads the document from the specified stream
        /// </summary>
        /// <param name="inputStream"></param>
        public NWDockLayoutDocument(Stream inputStream)
        {
            // A null stream leaves an empty document, and GetLayout then returns no layout for the
            // null root.
            if (inputStream != null)
            {
                XmlResolver = null;
                Load(inputStream);
                if (RootLayout == null)
                {
                    throw new Exception("Invalid dock layout document");
                }
                RemoveCommentNodes(RootLayout);
            }
        }

        /// <summary>
        /// Recursive method that strips all comments from the node you specify as well as all its child nodes
        /// </summary>
        /// <param name="parentNode">XMl node which you want to strip comments from</param>
        private void RemoveCommentNodes(XmlNode parentNode)
        {
            for (int i = 0; i < parentNode.ChildNodes.Count; i++)
            {
                XmlNode iChild = parentNode.ChildNodes[i];
                if (iChild.NodeType == XmlNodeType.Comment)
                {
                    parentNode.RemoveChild(iChild);
                    // Removing a child shifts the later children down, so the index is stepped
                    // back to check the same slot again.
                    i--;
                }
                else if (iChild.ChildNodes.Count > 0)
                {
                    RemoveCommentNodes(iChild);
                }
            }
        }

        /// <summary>
        /// Gets or sets the file path to the dock layout document
        /// </summary>
        public string Filepath
        {
            get { return file; }
            set { file = value; }
        }

        /// <summary>
        /// Returns the root level dock layout node
        /// </summary>
        private XmlNode RootLayout
        {
            get 
            {
                if (this.DocumentElement != null)
                {
                    // The root name is matched without regard to case.
                    if (this.DocumentElement.LocalName.Equals(DockingLayoutNode, StringComparison.OrdinalIgnoreCase))
                    {
                        return this.DocumentElement;
                    }
                    else if (this.DocumentElement.FirstChild != null && this.DocumentElement.FirstChild.LocalName.Equals(DockingLayoutNode, StringComparison.OrdinalIgnoreCase))
                    {
                        return this.DocumentElement.FirstChild;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Convert the dock layout document into an NWDockLayout object
        /// </summary>
        /// <returns>NWDockLayout object with the layout document's dock layout</returns>
        public IDockLayout GetLayout()
        {
            NWDockLayout layout = new NWDockLayout();
            IDockWindowLayout windowLayout = null;

            if (this.RootLayout == null)
            {
                return null;
            }

            // there should only ever be dock windows and/or dock groups in the docking layout node
            foreach (XmlNode node in this.RootLayout.ChildNodes)
            {
                // reset the windowLayout var for each pass
                windowLayout = null;

                if (node.LocalName.Equals(DockWindowNode, StringComparison.OrdinalIgnoreCase))
                {
                    windowLayout = GetWindowLayout(node);
                }
                else if (node.LocalName.Equals("DockGroup", StringComparison.OrdinalIgnoreCase))
                {
                    windowLayout = GetGroupLayout(node);
                }

                if (windowLayout != null)
                {
                    layout.Add(windowLayout);
                }
            }

            // A layout with no windows or groups is returned as null rather than as an empty
            // object.
            if ((layout.ChildWindows.Count == 0))
            {
                return null;
            }
            else
            {
                return layout;
            }
        }

        /// <summary>
        /// Retrieves the window's dock layout from the dock layout node
        /// </summary>
        /// <param name="windowNode">dock window node in the dock layout xml document</param>
        /// <returns>The window layout</returns>
        private IDockWindowLayout GetWindowLayout(XmlNode windowNode)
        {
            // Windows with no ID attribute are skipped, and GetLayout then ignores them.
            if (windowNode.Attributes[DockWindowIdNode] == null)
            {
                return null;
            }

            MemoryStream ms = new MemoryStream();
            // The node is written to memory and read back, because XmlSerializer takes a stream
            // and not an XmlNode.
            XmlTextWriter tw = new XmlTextWriter(ms, null);
            windowNode.WriteTo(tw);
            tw.Flush();
            // The position is rewound so that deserialisation starts at the first byte written.
            ms.Position = 0;

            // deserialize the dock window from XML
            XmlSerializer serializer = new XmlSerializer(typeof(NWDockWindowLayout), NWLayoutDocument.RegisteredInternalLayoutTypes.ToArray());
            NWDockWindowLayout windowLayout = (NWDockWindowLayout)serializer.Deserialize(ms);

            tw.Close();
            ms.Close();
            return windowLayout;
        }

        /// <summary>
        /// Retrieves the group's dock layout from the dock layout node
        /// </summary>
        /// <param name="groupNode">dock group node in the dock layout xml document</param>
        /// <returns>The group layout</returns>
        private IDockWindowLayout GetGroupLayout(XmlNode groupNode)
        {
            NWDockGroupLayout groupLayout = null;

            // A group with no ID is skipped, and its nested windows are dropped along with it.
            if (groupNode.Attributes[DockWindowIdNode] != null)
            {
                string id = groupNode.Attributes[DockWindowIdNode].Value;
                groupLayout = new NWDockGroupLayout(id);
            }
            else
            {
                return null;
            }

            AddGenericLayoutProps(groupLayout, groupNode);

            // add the info specific to a group
            foreach(XmlNode node in groupNode.ChildNodes)
            {
                //if there is nothing in the config to import, just continue
                if (string.IsNullOrEmpty(node.InnerText) && (!node.HasChildNodes))
                    continue;

                if (node.LocalName.Equals(GroupTypeNode, StringComparison.OrdinalIgnoreCase))
                {
                    // Enum.Parse matches case and throws on an unknown name, so one bad group type
                    // stops the whole load.
                    groupLayout.GroupType = (DockGroupType)Enum.Parse(typeof(DockGroupType), node.InnerText);

                }
                else if (node.LocalName.Equals(ActiveTabNode, StringComparison.OrdinalIgnoreCase))
                {
                    // The invariant culture keeps the index format the same on any regional
                    // setting.
                    groupLayout.ActiveTabIndex = int.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (node.LocalName.Equals(DockWindowListNode, StringComparison.OrdinalIgnoreCase))
                {
                    IDockWindowLayout windowLayout = null;

                    foreach (XmlNode windowNode in node.ChildNodes)
                    {
                        // reset the windowLayout var for each pass
                        windowLayout = null;

                        // add the windows from the windows node to the group layout's child collection
                        if (windowNode.LocalName.Equals(DockWindowNode, StringComparison.OrdinalIgnoreCase))
                        {
                            windowLayout = GetWindowLayout(windowNode);
                        }
                        else if (windowNode.LocalName.Equals(DockGroupNode, StringComparison.OrdinalIgnoreCase))
                        {
                            // Nested groups recurse, so a tree of groups of any depth is rebuilt.
                            windowLayout = GetGroupLayout(windowNode);
                        }

                        if (windowLayout != null)
                        {
                            groupLayout.Add(windowLayout);
                        }
                    }
                }
            }

            return groupLayout;
        }

        /// <summary>
        /// Adds the generic layout info from a dock layout node element to a dock window layout object
        /// </summary>
        /// <param name="windowLayout">DockGroupLayout or DockWindowLayout object</param>
        /// <param name="windowNode">dock layout node element</param>
        private void AddGenericLayoutProps(IDockWindowLayout windowLayout, XmlNode windowNode)
        {
            foreach(XmlNode node in windowNode.ChildNodes)
            {
                //if there is nothing in the config to import, just continue
                if (string.IsNullOrEmpty(node.InnerText) && (!node.HasChildNodes))
                    continue;
                
                if (node.LocalName.Equals(LocationNode, StringComparison.OrdinalIgnoreCase))
                {
                    System.Drawing.Point new_location = windowLayout.Location;
                    // An unparsable or zero point is treated as Point.Empty and leaves the current
                    // value. A real saved 0,0 location is therefore also ignored.
                    Converter.StringToPoint(node.InnerText, out new_location);
                    if (new_location != System.Drawing.Point.Empty)
                    {
                        windowLayout.Location = new_location;
                    }
                }
                else if (node.LocalName.Equals(SizeNode, StringComparison.OrdinalIgnoreCase))
                {
                    System.Drawing.Size new_size = windowLayout.Size;
                    Converter.StringToSize(node.InnerText, out new_size);
                    // A saved size of 0 by 0 is indistinguishable from an empty size and is not
                    // applied.
                    if (new_size != System.Drawing.Size.Empty)
                    {
                        windowLayout.Size = new_size;
                    }
                }
                else if (node.LocalName.Equals(FloatLocationNode, StringComparison.OrdinalIgnoreCase))
                {
                    System.Drawing.Point new_flocation = windowLayout.FloatingLocation;
                    Converter.StringToPoint(node.InnerText, out new_flocation);
                    if (new_flocation != System.Drawing.Point.Empty)
                    {
                        windowLayout.FloatingLocation = new_flocation;
                    }
                }
                else if (node.LocalName.Equals(FloatSizeNode, StringComparison.OrdinalIgnoreCase))
                {
                    System.Drawing.Size new_fsize = windowLayout.FloatingSize;
                    Converter.StringToSize(node.InnerText, out new_fsize);
                    if (new_fsize != System.Drawing.Size.Empty)
                    {
                        windowLayout.FloatingSize = new_fsize;
                    }
                }
                else if (node.LocalName.Equals(ClosedNode, StringComparison.OrdinalIgnoreCase))
                {
                    // bool.Parse accepts only "true" or "false", in any case, and throws on
                    // anything else.
                    windowLayout.Closed = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(DockPositionNode, StringComparison.OrdinalIgnoreCase))
                {
                    // An unknown position name throws, as Enum.Parse is case-sensitive here.
                    windowLayout.DockPosition = (DockPosition)Enum.Parse(typeof(DockPosition), node.InnerText);
                }
                else if (node.LocalName.Equals(AutoHideNode, StringComparison.OrdinalIgnoreCase))
                {
                    windowLayout.AutoHide = bool.Parse(node.InnerText);
                }
            }

        }
    }
}
