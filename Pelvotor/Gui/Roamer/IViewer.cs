/*
 * Declares a help-ID enumeration and a dockable viewer interface that holds a roamer view, splits
 * into new viewers and reports its screen.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer
{
	public enum HelpRoamer
	{
		eFIRST					= 1048576,
		/// <summary>
		/// Valued relative to eFIRST, so this member equals 1048577.
		/// </summary>
		HID_HELP_CIP			= eFIRST + 1,
	}

    [CLSCompliant(false)]
	public interface IViewer : IDockWindow
	{
        NWRoamerView Viewer { get; set; }
		IViewer SplitVertical();
		IViewer SplitHorizontal();
		Screen CurrentScreen { get; }
	}
}
