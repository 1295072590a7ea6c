/*
 * Physical counterpart that Init binds to a logical control. BaseControlEvent uses string senders,
 * the same shape IPhysicalContainer.LogicEventHandler accepts.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IPhysicalControl
	{
		string Name
		{
			get;
			set;
		}

		void Init(ILogicalControl logic);

		event BaseControlEventHandler BaseControlEvent;

		void EventReceiver(object sender, EventArgs e);
	}
}
