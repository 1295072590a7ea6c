/*
 * Single instance that creates the saved viewpoints panel and its dockable window.
 * CreateDockWindow creates the window, registers the panel's commands with the main window, and
 * adds two edit commands to the WPFCommands group. It then initialises the viewpoint interop and
 * animation and subscribes to new animations. DestroyDockWindow terminates the viewpoint interop
 * and the animation.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
	using Autodesk.Pelvotor.Api.Interop;
	using Autodesk.Pelvotor.Gui.Command;
	using Autodesk.Pelvotor.Gui.Common.View;
	using Autodesk.Pelvotor.Gui.Generic;
	using Autodesk.Pelvotor.Gui.Interface;
	using Autodesk.Pelvotor.Gui.ToolkitWrappers;
	using Autodesk.Pelvotor.Roamer.Interop;
	using Autodesk.Pelvotor.Roamer.UI.Viewpoints;
	using Microsoft.Practices.Prism.Commands;
	using System;
	using System.Windows;

	public class ViewpointsPanelHolder : WPFControlCreator
	{
		/// <summary>
		/// Private so that Instance is the only object of this class.
		/// </summary>
		private ViewpointsPanelHolder()
		{
		}

		protected override FrameworkElement CreateControl()
		{
			return new Viewpoints.Viewpoints();
		}

		/// <summary>
		/// Create a dockable window for this panel
		/// </summary>
		/// <param name="mainWin">The main window</param>
		public override void CreateDockWindow(NWForm mainWin)
		{
			base.CreateDockWindow(mainWin);

			// The fixed Id is passed to identify this dock window.
			base.Initialise(mainWin.CreateDockWindow(this, UIStrings.SavedViewpointsTitle, "Viewpoints", Id, false, true));

			((IHelp)base.DockWindow).HelpID = "dlg_VIEWPOINTS_DLG";

			mainWin.RegisterCommand("SavedViewpoints.New", Viewpoints.Viewpoints.Save, null, this as WPFControlCreator);
			mainWin.RegisterCommand("SavedViewpoints.NewFolder", Viewpoints.Viewpoints.NewFolder, null, this as WPFControlCreator);
			mainWin.RegisterCommand("SavedViewpoints.RenameCurrent", Viewpoints.Viewpoints.RenameCurrent, null, this as WPFControlCreator);
			mainWin.RegisterCommand("SavedViewpoints.RenameCurrentAnimation", Viewpoints.Viewpoints.RenameCurrentAnimation, null, this as WPFControlCreator);
			mainWin.RegisterCommand("SavedViewpoints.ShowLast", Viewpoints.Viewpoints.ShowLastRootItem, null, this as WPFControlCreator);

			DelegateCommand current = new DelegateCommand(EditViewpointDialog.EditCurrent);
			ExecuteCommandDefinition def = new ExecuteCommandDefinition("CurrentViewpoint.Edit", current);

			CommandManager.AddCommand("WPFCommands", def);

			// This command must be added before the FindCommand call below, which looks it up by
			// name to hand it to the viewpoint interop.
			DelegateCommand default_view = new DelegateCommand(EditCollisionDialog.EditDefault);
			ExecuteCommandDefinition def2 = new ExecuteCommandDefinition("DefaultViewpoint.Edit", default_view);

			CommandManager.AddCommand("WPFCommands", def2);

			Roamer.Interop.Viewpoints.Initialise(CommandManager.FindCommand("DefaultViewpoint.Edit") as IExecuteCommand);

			Animation.Initialise();

			Animation.AnimationAdded += new EventHandler<EventArgs>(AnimationAdded);
		}

		private void AnimationAdded(object sender, EventArgs e)
		{
			// Each time an animation is added, the rename-current-animation command is run; if it
			// is not registered, nothing happens.
			IExecuteCommand nw_command = CommandManager.FindCommand("SavedViewpoints.RenameCurrentAnimation") as IExecuteCommand;

			if (nw_command != null)
			{
				nw_command.Execute(null, LcUCIPExecutionContext.LcUCIPExecutionContextTimed);
			}
		}

		protected override void DestroyDockWindow()
		{
			Roamer.Interop.Viewpoints.Terminate();

			Animation.Terminate();
		}

		public static readonly WPFControlCreator Instance = new ViewpointsPanelHolder();

		/// <summary>
		/// Fixed identifier passed when the dock window is created.
		/// </summary>
		static readonly Guid Id = Guid.Parse("079CEBCE-971C-4be4-AEA5-7C2BFE7EC18D");
	}
}
