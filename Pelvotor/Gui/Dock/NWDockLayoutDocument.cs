/*
 * Reads a docking layout from XML and rebuilds it as NWDockLayout, NWDockGroupLayout and
 * NWDockWindowLayout objects. A constructor loads the XML from a file or stream, checks that a
 * DockingLayout element exists and strips the comments under it. GetLayout then walks that
 * element's children. Group elements are parsed by hand, recursing through their DockWindowList,
 * while each DockWindow element is copied out and deserialized by an XmlSerializer that knows the
 * registered internal layout types. A child that cannot be read nulls its parent and then the
 * whole layout, so partial layouts are never returned.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Dock
{
    using LcUError = PelvoTor.clr.LcUError;
    public class NWDockLayoutDocument : XmlDocument
    {
        public NWDockLayoutDocument()
        {
        }

        public NWDockLayoutDocument(string filepath)
        {
            if (File.Exists(filepath))
            {
                Filepath = filepath;
                // Clearing XmlResolver before Load keeps the parser from fetching external DTDs or
                // entities the file refers to.
                XmlResolver = null;
                Load(filepath);

                // A document whose DockingLayout element is neither the root nor the root's first
                // child is rejected at load time.
                if (RootLayout == null)
                    throw new Exception("Invalid dock layout document");

                // Only comments inside the DockingLayout element are stripped, which is where the
                // XmlSerializer later reads DockWindow nodes.
                RemoveCommentNodes(RootLayout);
            }
        }

        public NWDockLayoutDocument(Stream inputStream)
        {
            if (inputStream != null)
            {
                XmlResolver = null;
                Load(inputStream);

                if (RootLayout == null)
                    throw new Exception("Invalid dock layout document");
                RemoveCommentNodes(RootLayout);
            }
        }

        /// <summary>
        /// While XmlSerializer tolerates comment elements in the output during serialization, it will throw an exception during deserialization.
        /// These are not required for the layout code, but as they can also be used to provide information from a user to the developer, it seems undesirable to just remove them
        /// unconditionally in all cases, so we will explicitly remove them here during deserialization only.
        /// </summary>
        private void RemoveCommentNodes(XmlNode parentNode)
        {
            // Removing a child shifts later siblings down by one, so i steps back to revisit the
            // same slot; for children [comment, A], the comment at 0 is removed, i goes to -1 then
            // 0, and A is still checked.
            for (int i = 0; i < parentNode.ChildNodes.Count; i++)
            {
                XmlNode node = parentNode.ChildNodes[i];
                if (node.NodeType == XmlNodeType.Comment)
                {
                    parentNode.RemoveChild(node);
                    i--;
                }
                else if (node.ChildNodes.Count > 0)
                {
                    RemoveCommentNodes(node);
                }
            }
        }

        public string Filepath
        {
            get { return file; }
            set { file = value; }
        }

        private XmlNode RootLayout
        {
            get
            {
                if (DocumentElement != null)
                {
                    // Matched case-insensitively; a DockingLayout element nested any deeper than
                    // the root's first child is not found.
                    if (DocumentElement.LocalName.Equals(NWDockLayoutDocument.DockingLayoutNode, StringComparison.OrdinalIgnoreCase))
                        return DocumentElement;
                    else
                    {
                        var node = DocumentElement.FirstChild;
                        if (node.LocalName.Equals(NWDockLayoutDocument.DockingLayoutNode, StringComparison.OrdinalIgnoreCase))
                            return node;
                    }
                }

                return null;
            }
        }

        public IDockLayout GetLayout()
        {
            if (RootLayout == null)
                return null;

            var layout = new NWDockLayout();

            // Every child of DockingLayout must be a DockWindow or DockGroup that reads
            // successfully; any other element fails the whole layout with a logged message.
            foreach (XmlNode node in RootLayout.ChildNodes)
            {
                IDockWindowLayout childLayout = null;
                if (node.LocalName.Equals(NWDockLayoutDocument.DockWindowNode, StringComparison.OrdinalIgnoreCase))
                {
                    childLayout = GetWindowLayout(node);
                }
                else if (node.LocalName.Equals("DockGroup", StringComparison.OrdinalIgnoreCase))
                {
                    childLayout = GetGroupLayout(node);
                }

                if (childLayout != null)
                {
                    layout.Add(childLayout);
                }
                else
                {
                    LcUError.LogWideString("Failed to restore docking layout.\n");
                    layout = null;
                    break;
                }
            }

            // A failed read and a DockingLayout with no children both return null, so callers need
            // only one check.
            if (layout == null || layout.ChildWindows.Count == 0)
                return null;

            return layout;
        }

        private IDockWindowLayout GetWindowLayout(XmlNode windowNode)
        {
            // A window without an ID attribute counts as a failed child, which fails its parent as
            // well.
            if (windowNode.Attributes[DockWindowIdNode] == null)
                return null;
            
            // The node is written out on its own so the serializer sees a standalone DockWindow
            // element, matching the XmlRoot on NWDockWindowLayout; the position is reset because
            // writing leaves it at the end.
            var stream = new MemoryStream();
            var writer = new XmlTextWriter(stream, null);

            windowNode.WriteTo(writer);
            writer.Flush();
            stream.Position = 0; // force the stream to the begining

            NWDockWindowLayout windowLayout = null;
            try
            {
                var deserializer = GetWindowSerializer();
                windowLayout = (NWDockWindowLayout)deserializer.Deserialize(stream);
           }
            catch (ExternalException ex)
            {
                // Only ExternalException is turned into a logged null; other deserialization
                // errors, such as the InvalidOperationException XmlSerializer raises for bad
                // content, propagate to the caller.
                LcUError.LogWideString("Cannot run csc.exe\n" + ex.ToString() + "\n");
                windowLayout = null;
            }
            finally
            {
                writer.Close();
                stream.Close();
            }

            return windowLayout;
        }

        private static XmlSerializer GetWindowSerializer()
        {
            // The registered types are read before taking the lock; the cached serializer is
            // rebuilt whenever that array differs, element by element and in order, from the one
            // it was built with.
            Type[] types = NWLayoutDocument.RegisteredInternalLayoutTypes.ToArray();
            // XmlSerializer instances built with extra types are costly to create, so one is
            // shared and reused; the lock keeps concurrent readers from rebuilding or swapping it
            // at the same time.
            lock (windowSerializerLock)
            {
                if (windowSerializer == null || !windowSerializerTypes.SequenceEqual(types))
                {
                    windowSerializer = new XmlSerializer(typeof(NWDockWindowLayout), types);
                    windowSerializerTypes = types;
                }
                return windowSerializer;
            }
        }

        private IDockWindowLayout GetGroupLayout(XmlNode groupNode)
        {
            NWDockGroupLayout groupLayout = null;
            if (groupNode.Attributes[DockWindowIdNode] != null)
            {
                string strId = groupNode.Attributes[DockWindowIdNode].Value;
                groupLayout = new NWDockGroupLayout(strId);
            }
            else
                return null;

            // Shared geometry and state come from the same child elements; the loop below handles
            // only the group-specific ones and ignores the rest.
            AddGenericLayoutProps(groupLayout, groupNode);
            foreach (XmlNode node in groupNode.ChildNodes)
            {
                // Elements with no text and no children are skipped, so an empty GroupType or
                // ActiveTabIndex keeps its default instead of failing to parse.
                if (string.IsNullOrEmpty(node.InnerText) && (!node.HasChildNodes))
                    continue;

                if (node.LocalName.Equals(NWDockLayoutDocument.GroupTypeNode, StringComparison.OrdinalIgnoreCase))
                {
                    // Enum.Parse here is case-sensitive and throws on an unknown name; the
                    // exception leaves GetLayout rather than becoming a null result, and the same
                    // holds for DockPosition below.
                    groupLayout.GroupType = (DockGroupType)Enum.Parse(typeof(DockGroupType), node.InnerText);
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.ActiveTabNode, StringComparison.OrdinalIgnoreCase))
                {
                    // The invariant culture makes the number read the same on every machine; text
                    // that is not an integer throws.
                    groupLayout.ActiveTabIndex = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.DockWindowListNode, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (XmlNode wndNode in node.ChildNodes)
                    {
                        IDockWindowLayout childLayout = null;
                        if (wndNode.LocalName.Equals(NWDockLayoutDocument.DockWindowNode, StringComparison.OrdinalIgnoreCase))
                        {
                            childLayout = GetWindowLayout(wndNode);
                        }
                        else if (wndNode.LocalName.Equals(NWDockLayoutDocument.DockGroupNode, StringComparison.OrdinalIgnoreCase))
                        {
                            childLayout = GetGroupLayout(wndNode);
                        }

                        if (childLayout != null)
                        {
                            groupLayout.Add(childLayout);
                        }
                        else
                        {
                            groupLayout = null;
                            break;
                        }
                    }
                }

                // Scanning stops once a child has failed, since later elements would otherwise be
                // applied to a null group.
                if (groupLayout == null)
                    break;
            }
            
            return groupLayout;
        }

        private void AddGenericLayoutProps(IDockWindowLayout windowLayout, XmlNode windowNode)
        {
            foreach (XmlNode node in windowNode.ChildNodes)
            {
                if (string.IsNullOrEmpty(node.InnerText) && (!node.HasChildNodes))
                    continue;

                // A converted value equal to Point.Empty, as from 0,0, is not applied and the
                // current value stays; the same rule covers Size, FloatingLocation and
                // FloatingSize.
                if (node.LocalName.Equals(NWDockLayoutDocument.LocationNode, StringComparison.OrdinalIgnoreCase))
                {
                    Point loc = windowLayout.Location;
                    Converter.StringToPoint(node.InnerText, out loc);
                    if (loc != Point.Empty)
                    {
                        windowLayout.Location = loc;
                    }
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.SizeNode, StringComparison.OrdinalIgnoreCase))
                {
                    Size size = windowLayout.Size;
                    Converter.StringToSize(node.InnerText, out size);
                    if (size != Size.Empty)
                    {
                        windowLayout.Size = size;
                    }
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.FloatLocationNode, StringComparison.OrdinalIgnoreCase))
                {
                    Point floatLoc = windowLayout.FloatingLocation;
                    Converter.StringToPoint(node.InnerText, out floatLoc);
                    if (floatLoc != Point.Empty)
                    {
                        windowLayout.FloatingLocation = floatLoc;
                    }
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.FloatSizeNode, StringComparison.OrdinalIgnoreCase))
                {
                    Size floatSize = windowLayout.FloatingSize;
                    Converter.StringToSize(node.InnerText, out floatSize);
                    if (floatSize != Size.Empty)
                    {
                        windowLayout.FloatingSize = floatSize;
                    }
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.ClosedNode, StringComparison.OrdinalIgnoreCase))
                {
                    // bool.Parse accepts only true or false, in any letter case and with
                    // surrounding white space; any other text throws.
                    windowLayout.Closed = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.DockPositionNode, StringComparison.OrdinalIgnoreCase))
                {
                   windowLayout.DockPosition = (DockPosition)Enum.Parse(typeof(DockPosition), node.InnerText);
                }
                else if (node.LocalName.Equals(NWDockLayoutDocument.AutoHideNode, StringComparison.OrdinalIgnoreCase))
                {
                   windowLayout.AutoHide = bool.Parse(node.InnerText);
                }
            }
        }

        #region private data
        /// <summary>
        /// Element names are compared case-insensitively; ID is read as an attribute, matching the
        /// XmlAttribute on LayoutId in NWDockWndBaseLayout.
        /// </summary>
        public static readonly string DockingLayoutNode = "DockingLayout";
        public static readonly string DockWindowNode = "DockWindow";
        public static readonly string DockWindowIdNode = "ID";
        public static readonly string DockGroupNode = "DockGroup";
        public static readonly string GroupTypeNode = "GroupType";
        public static readonly string ActiveTabNode = "ActiveTabIndex";
        public static readonly string DockWindowListNode = "DockWindowList";

        public static readonly string LocationNode = "Location";
        public static readonly string SizeNode = "Size";
        public static readonly string FloatLocationNode = "FloatingLocation";
        public static readonly string FloatSizeNode = "FloatingSize";
        public static readonly string ClosedNode = "Closed";
        public static readonly string DockPositionNode = "DockPosition";
        public static readonly string AutoHideNode = "AutoHide";
        
        private string file = string.Empty;

        private static readonly object windowSerializerLock = new object();
        private static XmlSerializer windowSerializer;
        private static Type[] windowSerializerTypes;

        #endregion
    }
}
