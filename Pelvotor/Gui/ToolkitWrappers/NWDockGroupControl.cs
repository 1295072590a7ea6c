/*
 * A Janus panel group set up as a closed, tabbed group with drag-and-drop enabled and a new Guid
 * id. Its GroupType and Dock properties translate between the Janus enums and the application's
 * DockGroupType and DockPosition.
 */
using System;
using System.Drawing;

using Janus.Windows.UI;
using Janus.Windows.UI.Dock;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
	public class NWDockGroupControl : UIPanelGroup
	{
		public NWDockGroupControl( string name )
		{
			Init(name);
		}

		protected void Init( string name )
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			
			Id = Guid.NewGuid();
			Name = name;

			GroupType = DockGroupType.Tab;
			// The starting size is 20 by 20, and the floating size copies it.
			this.Size = new Size(20, 20);
			this.FloatingSize = this.Size;
			this.AllowDrop = true;
			this.AllowPanelDrag = InheritableBoolean.True;
			this.AllowPanelDrop = InheritableBoolean.True;
			this.Closed = true;

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#region Properties

		public DockGroupType	GroupType
		{
			get
			{
				switch (GroupStyle)
				{
					case PanelGroupStyle.Tab:
						return DockGroupType.Tab;
					case PanelGroupStyle.HorizontalTiles:
						return DockGroupType.HorizontalTile;
					case PanelGroupStyle.VerticalTiles:
						return DockGroupType.VerticalTile;
					default:
						// Any other group style reads back as Tab.
						return DockGroupType.Tab;
				}
			}
			set
			{
				switch (value)
				{
					case DockGroupType.Tab:
						GroupStyle = PanelGroupStyle.Tab;
						break;
					case DockGroupType.HorizontalTile:
						GroupStyle = PanelGroupStyle.HorizontalTiles;
						break;
					case DockGroupType.VerticalTile:
						GroupStyle = PanelGroupStyle.VerticalTiles;
						break;
					// A value with no matching style leaves GroupStyle unchanged.
					default:
						break;
				}
			}
		}
		
		public DockPosition		Dock
		{
			get
			{
				// Floating is read from DockState. Only a docked panel's DockStyle is mapped
				// through ToolkitBridge.
				if (DockState == PanelDockState.Floating)
					return DockPosition.Floating;
				return ToolkitBridge.GetPanelDockPos(DockStyle);
			}
			set
			{
				if (value == DockPosition.Floating)
				{
					// Setting Floating undocks the panel instead of assigning a DockStyle.
					UndockPanel();
				}
				else
				{
					DockStyle = ToolkitBridge.GetPanelDockStyle(value);
				}
			}
		}

		#endregion
	}
}
