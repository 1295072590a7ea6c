/*
 * Combines several ICommandHandler objects and acts as one itself. Each Find*Handler lookup asks
 * the registered handlers in the order they were added and returns the first non-null result. It
 * returns null when none answers or when none is registered. Because the manager also implements
 * ICommandHandler, it can be added to another manager to nest lookups.
 */
using System;
using System.Windows.Forms;

namespace PelvoTor.Gui.Command
{
	public class NWCommandHandlerManager : PelvoTor.Gui.Interface.ICommandHandlerManager, PelvoTor.Gui.Interface.ICommandHandler
	{
		/// <summary>
		/// List order sets precedence: handlers added earlier win.
		/// </summary>
		private System.Collections.Generic.List<PelvoTor.Gui.Interface.ICommandHandler> commandHandlerCollection = new System.Collections.Generic.List<PelvoTor.Gui.Interface.ICommandHandler>();
		public virtual void AddHandler(PelvoTor.Gui.Interface.ICommandHandler handler)
		{
			// Contains compares with Equals, so a handler already in the list is not added again
			// and keeps its first position.
			if (!commandHandlerCollection.Contains(handler))
				commandHandlerCollection.Add(handler);
		}
		/// <summary>
		/// Example: with handlers A then B, if A returns null and B returns h, the result is h;
		/// handlers after B are never asked.
		/// </summary>
		public PelvoTor.Gui.Interface.NWCommandEventHandler FindClickHandler(PelvoTor.Gui.Interface.ICommand command)
		{
			PelvoTor.Gui.Interface.NWCommandEventHandler ret = null;
			for (int i = 0; i < commandHandlerCollection.Count; i++)
			{
				ret = commandHandlerCollection[i].FindClickHandler(command);
				if (ret != null)
					break;
			}
			return ret;
		}
		/// <summary>
		/// Uses the same first-match search as FindClickHandler, for update handlers.
		/// </summary>
		public PelvoTor.Gui.Interface.NWCommandEventHandler FindUpdateHandler(PelvoTor.Gui.Interface.ICommand command)
		{
			PelvoTor.Gui.Interface.NWCommandEventHandler ret = null;
			for (int i = 0; i < commandHandlerCollection.Count; i++)
			{
				ret = commandHandlerCollection[i].FindUpdateHandler(command);
				if (ret != null)
					break;
			}
			return ret;
		}
		/// <summary>
		/// Uses the same first-match search, for popup handlers.
		/// </summary>
		public PelvoTor.Gui.Interface.NWCommandEventHandler FindPopupHandler(PelvoTor.Gui.Interface.ICommand command)
		{
			PelvoTor.Gui.Interface.NWCommandEventHandler ret = null;
			for (int i = 0; i < commandHandlerCollection.Count; i++)
			{
				ret = commandHandlerCollection[i].FindPopupHandler(command);
				if (ret != null)
					break;
			}
			return ret;
		}
		public PelvoTor.Gui.Interface.NWCommandEventHandler FindPopupClosedHandler(PelvoTor.Gui.Interface.ICommand command)
		{
			PelvoTor.Gui.Interface.NWCommandEventHandler ret = null;
			for (int i = 0; i < commandHandlerCollection.Count; i++)
			{
				ret = commandHandlerCollection[i].FindPopupClosedHandler(command);
				if (ret != null)
					break;
			}
			return ret;
		}
		/// <summary>
		/// Uses the same first-match search, for init handlers.
		/// </summary>
		public PelvoTor.Gui.Interface.NWCommandEventHandler FindInitHandler(PelvoTor.Gui.Interface.ICommand command)
		{
			PelvoTor.Gui.Interface.NWCommandEventHandler ret = null;
			for (int i = 0; i < commandHandlerCollection.Count; i++)
			{
				ret = commandHandlerCollection[i].FindInitHandler(command);
				if (ret != null)
					break;
			}
			return ret;
		}
	}
}
