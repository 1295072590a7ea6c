using System;
using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;

namespace PelvoTor.RoamerGUI
{
	public enum HelpRoamer
	{
		eFIRST					= 1048576,
		/// <summary>
		/// Help IDs are offsets from eFIRST; this one is eFIRST + 1 = 1048577.
		/// </summary>
		HID_HELP_CIP			= eFIRST + 1,
	}

    /// <summary>
    /// CLSCompliant(false) is needed because members expose types that are not CLS-compliant.
    /// </summary>
    [CLSCompliant(false)]
	public interface IViewer : IDockWindow
	{
        NWRoamerView Viewer { get; set; }
		IViewer SplitVertical();
		IViewer SplitHorizontal();
		Screen CurrentScreen { get; }
	}
}
