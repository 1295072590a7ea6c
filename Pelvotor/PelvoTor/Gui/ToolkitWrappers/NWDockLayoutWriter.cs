/*
 * Writes the current arrangement of a Janus UIPanelManager's panels as an indented XML docking
 * layout, to a stream or a file. WriteDocument stores the manager and emits one root element,
 * under which each top-level panel is written in turn. Panel groups become group elements carrying
 * position, size, dock state and group type, then recurse into their member panels; NWDockWindow
 * panels are written as their own serialized NWDockWindowLayout; any other panel produces no
 * output.
 */
namespace PelvoTor.Gui.ToolkitWrappers
{
    using System;
    using System.Xml;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Janus.Windows.UI.Dock;
    using PelvoTor.Gui.Layout;
    using PelvoTor.Gui.Interface;
    using PelvoTor.Gui.Dock;
    using PelvoTor.Gui.Utilities;
    using System.Globalization;
    using PelvoTor.Gui.Events;

    internal class NWDockLayoutWriter : XmlTextWriter
    {
        private UIPanelManager panelManager;

        /// <summary>
        /// A null encoding makes XmlTextWriter write UTF-8 and omit the encoding attribute from the
        /// declaration.
        /// </summary>
        public NWDockLayoutWriter(Stream memoryStream)
            : base(memoryStream, null)
        {
            Formatting = Formatting.Indented;
        }
        public NWDockLayoutWriter(string filepath)
            : base(filepath, null)
        {
            Formatting = Formatting.Indented;
        }
        public void WriteDocument(UIPanelManager PanelManager)
        {
            // A null manager writes nothing, not even the document start, and keeps the previously
            // stored manager.
            if (PanelManager != null)
            {
                this.panelManager = PanelManager;
                SaveCurrentLayout();
            }
        }
        private void SaveCurrentLayout()
        {
            WriteStartDocument();
            WriteStartElement(NWDockLayoutDocument.DockingLayoutNode);
            SaveLayout();
            WriteEndElement();
            WriteEndDocument();
        }

        private void SaveLayout()
        {
            foreach (UIPanelBase panel in panelManager.Panels)
            {
                WritePanel(panel);
            }
        }
        private void WritePanel(UIPanelBase panel)
        {
            // Groups are handled first and return early, so only non-group panels reach
            // WritePanelInfo.
            UIPanelGroup panelGroup = panel as UIPanelGroup;
            if (panelGroup != null)
            {
                WritePanelGroup(panelGroup);
                return;
            }
            WritePanelInfo(panel);
        }
        private void WritePanelInfo(UIPanelBase panel)
        {
            // Panels that are not NWDockWindow are skipped and leave no trace in the layout.
            if (!(panel is NWDockWindow))
                return;

            // Save the serialized dock window layout
            NWDockWindowLayout layout = ((NWDockWindow)panel).CreateLayout();
            MemoryStream stream = new MemoryStream();
            // The registered internal layout types are passed as extra types so the serializer can
            // handle derived layout classes inside the window layout.
            XmlSerializer serializer = new XmlSerializer(typeof(NWDockWindowLayout), NWLayoutDocument.RegisteredInternalLayoutTypes.ToArray());
            serializer.Serialize(stream, layout);
            // The stream must be rewound before loading, otherwise XmlDocument would start reading
            // at the end and find no content.
            stream.Position = 0;

            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            // Only the document element is copied, so the serializer's own XML declaration is not
            // repeated inside this document.
            doc.DocumentElement.WriteTo(this);

            stream.Close();
        }
        private void WriteGenericPanelInfo(UIPanelBase panel)
        {
            WriteAttributeString(NWDockLayoutDocument.DockWindowIdNode, panel.Id.ToString());
            string layoutString;
            WriteElementString(NWDockLayoutDocument.LocationNode, Converter.PointToString(((Control)panel).Location, out layoutString));
            WriteElementString(NWDockLayoutDocument.SizeNode, Converter.SizeToString(((Control)panel).Size, out layoutString));
            WriteElementString(NWDockLayoutDocument.FloatLocationNode, Converter.PointToString(panel.FloatingLocation, out layoutString));
            WriteElementString(NWDockLayoutDocument.FloatSizeNode, Converter.SizeToString(panel.FloatingSize, out layoutString));
            DockPosition pos = DockPosition.Floating;
            // Only docked panels map their DockStyle; every other dock state is written as
            // Floating.
            if (panel.DockState == PanelDockState.Docked)
            {
                pos = ToolkitBridge.GetPanelDockPos(panel.DockStyle);
            }
            WriteElementString(NWDockLayoutDocument.DockPositionNode, pos.ToString());
            WriteElementString(NWDockLayoutDocument.ClosedNode, panel.Closed.ToString());
            // The AutoHide element is omitted entirely when AutoHide is false.
            if (panel.AutoHide)
                WriteElementString(NWDockLayoutDocument.AutoHideNode, panel.AutoHide.ToString());
        }
        private void WritePanelGroup(UIPanelGroup group)
        {
            WriteStartElement(NWDockLayoutDocument.DockGroupNode);
            WriteGenericPanelInfo(group);
            DockGroupType groupType = DockGroupType.Tabbed;
            // Mirrors the crossed mapping in NWDockGroupControl.GroupType; unknown styles keep the
            // Tabbed default.
            switch (group.GroupStyle)
            {
                case PanelGroupStyle.Tab:
                    groupType = DockGroupType.Tabbed;
                    break;
                case PanelGroupStyle.HorizontalTiles:
                    groupType = DockGroupType.Vertical;
                    break;
                case PanelGroupStyle.VerticalTiles:
                    groupType = DockGroupType.Horizontal;
                    break;
                default:
                    break;
            }
            WriteElementString(NWDockLayoutDocument.GroupTypeNode, groupType.ToString());
            // Only tabbed groups record the index of their selected panel.
            if (groupType == DockGroupType.Tabbed)
                WriteElementString(NWDockLayoutDocument.ActiveTabNode, group.Panels.IndexOf(group.SelectedPanel).ToString(CultureInfo.InvariantCulture));
            WriteStartElement(NWDockLayoutDocument.DockWindowListNode);
            // Members go back through WritePanel, so nested groups recurse to any depth.
            foreach (UIPanelBase item in group.Panels)
            {
                WritePanel(item);
            }
            WriteEndElement();
            WriteEndElement();
        }
    }
}
