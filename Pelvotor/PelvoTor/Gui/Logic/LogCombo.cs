using System;
using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Logic
{
	/// <summary>
	/// Logical controller for combo controls of all
	/// flavours, OwnerDraw, ReadOnly, EditableListItem, etc.
	/// Supports notification via Notify
	/// </summary>
	public class LogCombo : LogListControl
	{
		/// <summary>
		/// Event iniating a combo drop down
		/// </summary>
		public event EventHandler DropDown;

		/// <summary>
		/// Event receiver for drop down events from the physical control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void EventReceiver(object sender, EventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");
			DropDownArgs dArgs = e as DropDownArgs;
			if (dArgs != null)
			{
				// Any drop-down event type, including a null selection, is raised as DropDown with
				// its original arguments so Cancel can be seen.
				OnDropDown(this, e);
			}
			else
				base.EventReceiver(sender, e);
		}

		protected void OnDropDown(object o, EventArgs e)
		{
			if (DropDown != null)
				DropDown(o, e);
		}

		public LogCombo()
		{ }
		public LogCombo(bool sortedList) : base(sortedList)
		{ }
	}
}
