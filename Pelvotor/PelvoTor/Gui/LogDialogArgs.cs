/*
 * Carries a log-dialog event: an EventType naming the action or setting meant, plus an optional
 * untyped Value that the handler interprets.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using PelvoTor.Gui.Interface;
namespace PelvoTor.Gui
{
	namespace Events
	{
		public class LogDialogArgs : EventArgs
		{
			public enum EventType { Show, ShowModal, Close, AutoScroll, Icon, ShowInTaskbar, Idle };

			private EventType m_type;
			private object m_value;

			public LogDialogArgs(EventType type, object value)
			{
				m_type = type;
				m_value = value;
			}

			/// <summary>
			/// Value stays null for events needing no argument.
			/// </summary>
			public LogDialogArgs(EventType type) : this(type, null) { ; }

			public EventType Type { get { return m_type; } set { m_type = value; } }
			public object Value { get { return m_value; } set { m_value = value; } }
		}
	}
}
