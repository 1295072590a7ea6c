/*
 * Supplies one shared creator that builds the find-items control and hands it to the main form as
 * a dock window. CreateDockWindow runs the base setup, passes the window made under a fixed Guid
 * to Initialise, then sets its help identifier.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Roamer.UI;

namespace Autodesk.Pelvotor.Roamer.UI
{
	// This creates the 'FindItems' window when the user asks for it.
	public class FindItemsPanelHolder : WPFControlCreator
	{
		public static readonly WPFControlCreator Instance = new FindItemsPanelHolder();
		private static readonly Guid Id = Guid.Parse("8A9504EB-3DAB-4b65-87F0-F5F1713DA504");

		/// <summary>
		/// Private, so Instance is the only holder.
		/// </summary>
		private FindItemsPanelHolder()
		{
		}

		protected override System.Windows.FrameworkElement CreateControl()
		{
			// Each call builds a fresh control, whose view model appears only once it becomes
			// visible.
			return new FindItems();
		}

		public override void CreateDockWindow(Gui.ToolkitWrappers.NWForm mainWin)
		{
			base.CreateDockWindow(mainWin);

			Initialise(mainWin.CreateDockWindow(this, UIStrings.FindItemsTitle, "FindItems", Id, false, true));
			((IHelp)DockWindow).HelpID = "dlg_FIND_OBJECT";
		}
	}
}
