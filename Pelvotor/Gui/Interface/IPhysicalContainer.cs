/*
 * Physical side of a composite. Initialize binds it to its ILogicalComposite, with the layout
 * given either as a file path or as an IControlLayout. LogicEventHandler has the
 * BaseControlEventHandler shape, so it can take events identified by string senders. The container
 * is IDisposable.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IPhysicalContainer : IPhysicalControl, IDisposable
	{
		void Initialize(ILogicalComposite Logic, string layoutFile);

		void Initialize(ILogicalComposite Logic, IControlLayout layout);

		event PhysicalEventHandler PhysicalControlEvent;

		void LogicEventHandler(string sender, EventArgs e);

		void RequestHelp();

		bool ContainsFocus
		{
			get;
		}

		void PerformLayout();

		event EventHandler Load;

		event EventHandler Idle;

		object BaseControlObject
		{
			get;
		}
	}
}
