/*
 * Writes the dock layout of a Janus panel manager as indented XML, with a root docking-layout
 * element holding one entry per top-level panel. Panel groups are written by hand as nested
 * elements: geometry, dock position, closed and autohide flags, group type, active tab and member
 * list. WritePanel is called again for each member. Leaf panels that are NWDockWindow instances
 * become an NWDockWindowLayout, which XmlSerializer serialises and which is copied in as a
 * fragment. Other leaf panels write nothing.
 */
using System;
using System.IO;
using System.Xml;

using Janus.Windows.UI;
using Janus.Windows.UI.Dock;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Dock;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Command;

using System.Xml.Serialization;
using System.Windows.Forms;

using Microsoft.CSharp;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
	using LcUError = PelvoTor.clr.LcUError;
	internal class NWDockLayoutWriter : XmlTextWriter
	{
		private UIPanelManager panelManager = null;

		/// <summary>
		/// A null encoding makes XmlTextWriter write UTF-8 and leave the encoding attribute out of
		/// the declaration.
		/// </summary>
		public NWDockLayoutWriter( Stream memoryStream ) : base(memoryStream, null) 
		{
			this.Formatting = Formatting.Indented;
		}

		public NWDockLayoutWriter( string filepath ) : base(filepath, null) 
		{
			this.Formatting = Formatting.Indented;
		}

		public void WriteDocument( UIPanelManager PanelManager )
		{
			// With a null manager nothing is written, not even the document start.
			if (PanelManager != null)
			{
				panelManager = PanelManager;
				SaveCurrentLayout();
			}
		}
		
		private void SaveCurrentLayout()
		{	
			this.WriteStartDocument();
			this.WriteStartElement(NWDockLayoutDocument.DockingLayoutNode);
			
			SaveLayout();
			
			this.WriteEndElement();
			this.WriteEndDocument();
		}
				
		private void SaveLayout()
		{
			foreach (UIPanelBase uiPanel in panelManager.Panels)
			{
				this.WritePanel(uiPanel);
			}
		}

		private void WritePanel( UIPanelBase panel)
		{
			if(panel is UIPanelGroup)
				this.WritePanelGroup(panel as UIPanelGroup);
			else
				this.WritePanelInfo(panel);
		}

        private void WritePanelInfo(UIPanelBase panel)
        {
            NWDockWindow dockWindow = panel as NWDockWindow;
            if (dockWindow == null)
                return;

            NWDockWindowLayout dockWindowLayout = dockWindow.CreateLayout();
            MemoryStream stream = new MemoryStream();
            try
            {
                // Passing the registered layout types lets the serializer handle derived layout
                // types found inside the window layout.
                Type[] docklayouts = NWLayoutDocument.RegisteredInternalLayoutTypes.ToArray();
                XmlSerializer serializer = new XmlSerializer(typeof(NWDockWindowLayout), docklayouts);
                serializer.Serialize(stream, dockWindowLayout);
                // The stream is rewound and parsed so that only the document element is copied in.
                // This leaves out the serializer's own XML declaration, which cannot appear in the
                // middle of a document.
                stream.Position = 0;
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(stream);
                xDoc.DocumentElement.WriteTo(this);
            }
            catch (System.Runtime.InteropServices.ExternalException oErr)
            {
                LcUError.LogWideString("Cannot run csc.exe\n");
                // The failure is logged and passed on, so one window that cannot be serialised
                // stops the whole layout write.
                throw oErr;
            }
            finally
            {
                stream.Close();
            }
        }
		
		private void WriteGenericPanelInfo( UIPanelBase panel)
		{	
			// The id must be written as an attribute before any child element, so this runs
			// straight after the group's start element.
			WriteAttributeString(NWDockLayoutDocument.DockWindowIdNode, panel.Id.ToString());

			string s;

			WriteElementString(NWDockLayoutDocument.LocationNode, Converter.PointToString(panel.Location, out s));
			WriteElementString(NWDockLayoutDocument.SizeNode, Converter.SizeToString(panel.Size, out s));
			WriteElementString(NWDockLayoutDocument.FloatLocationNode, Converter.PointToString(panel.FloatingLocation, out s));
			WriteElementString(NWDockLayoutDocument.FloatSizeNode, Converter.SizeToString(panel.FloatingSize, out s));

			// Panels not in the Docked state, such as floating ones, are recorded as Floating.
			DockPosition dp = DockPosition.Floating;
			if(panel.DockState == PanelDockState.Docked)
			{
				dp = ToolkitBridge.GetPanelDockPos(panel.DockStyle);
			}
			WriteElementString(NWDockLayoutDocument.DockPositionNode, dp.ToString());
			
			WriteElementString(NWDockLayoutDocument.ClosedNode, panel.Closed.ToString());
			// AutoHide is written only when true; a missing element stands for false.
			if(panel.AutoHide)
			{
				WriteElementString(NWDockLayoutDocument.AutoHideNode, panel.AutoHide.ToString());
			}
			
		}

		private void WritePanelGroup(UIPanelGroup group)
		{
			WriteStartElement(NWDockLayoutDocument.DockGroupNode);

			WriteGenericPanelInfo(group);

			DockGroupType dgType = DockGroupType.Tab;
			// Styles other than the three known ones are recorded as Tab.
			switch(group.GroupStyle)
			{
				case(PanelGroupStyle.Tab):
					dgType = DockGroupType.Tab;
					break;
				case(PanelGroupStyle.HorizontalTiles):
					dgType = DockGroupType.HorizontalTile;
					break;
				case(PanelGroupStyle.VerticalTiles):
					dgType = DockGroupType.VerticalTile;
					break;
			}
			this.WriteElementString(NWDockLayoutDocument.GroupTypeNode, dgType.ToString());
			
			if(dgType == DockGroupType.Tab)
			{
				// The active tab is the selected panel's index within the group, written with the
				// invariant culture.
				this.WriteElementString(NWDockLayoutDocument.ActiveTabNode, group.Panels.IndexOf(group.SelectedPanel).ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			WriteStartElement(NWDockLayoutDocument.DockWindowListNode);

			foreach (UIPanelBase panel in group.Panels)
			{
				WritePanel(panel);
			}

			// The first close ends the window list, the second ends the group element.
			WriteEndElement();

			WriteEndElement();
		}
	}
}
