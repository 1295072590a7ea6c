/*
 * Carries a drop-down event kind and a cancel flag as event data; the parameterless constructor
 * leaves Type at DropDownOpen, the enum's zero value, and Cancel false.
 */
using System;

namespace PelvoTor.Gui.Events
{
	/// <summary>
	/// Event object to transfer drop down events.
	/// </summary>
	public class DropDownArgs : EventArgs
	{
		public DropDownArgs()
		{ }

		/// <summary>
		/// Chains to the two-argument constructor with Cancel set to false.
		/// </summary>
		public DropDownArgs(EventType type)
			: this(type, false)
		{ }

		public DropDownArgs(EventType type, bool cancel)
		{
			this.Type = type;
			this.Cancel = cancel;
		}

		public EventType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}

		public enum EventType
		{
			DropDownOpen,
			DropDownClosed,
			BeforeDropDown,
			NullSelection
		}

		EventType m_type;
		bool m_cancel;
	}
}
