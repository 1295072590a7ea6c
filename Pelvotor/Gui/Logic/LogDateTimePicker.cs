/*
 * Keeps the state of a date-time picker as plain data, with no visible control of its own. Each
 * property setter stores a new value and, only when it differs from the stored one, reports it
 * through OnLogicChanged as a DateTimeArgs tagged with what changed. EventReceiver takes
 * DateTimeArgs notifications and routes the drop-down, value and spin-control kinds into the
 * DropDown event or the matching properties. Any other kind of args goes to the base class.
 */
using System;

using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
	public class LogDateTimePicker : LogControl
	{
		private EventHandler m_drop_down;
		private EventHandler m_value_changed;

		/// <summary>
		/// Starts at the local time when the object is built, not at a fixed date.
		/// </summary>
		private DateTime m_value = DateTime.Now;
		private DateTime m_min_value = DateTime.MinValue;
		private DateTime m_max_value = DateTime.MaxValue;
		private bool m_check_box = false;
		private bool m_spin_ctrl = false;
		private DateTimeFormat m_format = DateTimeFormat.LongTime;
		private string m_custom_format = string.Empty;

		public LogDateTimePicker() : base()
		{
		}

		/// <summary>
		/// The casts are unchecked: Value must hold a DateTime for ValueChanged and a bool for
		/// ShowSpinCtrl, or an InvalidCastException is thrown.
		/// </summary>
		public override void EventReceiver(Object sender, System.EventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			DateTimeArgs dte = e as DateTimeArgs;
			if (dte != null)
			{
				switch (dte.Type)
				{
					case DateTimeArgs.EventType.DropDownEvent:
					{
						OnDropDown(this, e);
					}
					break;
					case DateTimeArgs.EventType.ValueChanged:
					{
						// Assigning through the property means an unchanged value raises nothing,
						// while a changed one is raised again through OnLogicChanged and
						// ValueChanged.
						Value = (DateTime)dte.Value;
					}
					break;
					case DateTimeArgs.EventType.ShowSpinCtrl:
					{
						SpinControl = (bool)dte.Value;
						break;
					}
				}

				// Every DateTimeArgs stops here, even a kind with no case such as CheckBox, so
				// none of them reaches the base class.
				return;
			}

			base.EventReceiver(sender, e);
		}

		public DateTime Value
		{
			get { return m_value; }
			// OnLogicChanged runs before the ValueChanged subscribers, and those subscribers get a
			// fresh, empty EventArgs.
			set
			{
				if (m_value != value)
				{
					m_value = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.ValueChanged, value));
					if (m_value_changed != null)
					{
						m_value_changed(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// MinDate and MaxDate are stored separately, with no check that the minimum stays at or
		/// below the maximum or that Value lies between them.
		/// </summary>
		public DateTime MinDate
		{
			get { return m_min_value; }
			set
			{
				if (m_min_value != value)
				{
					m_min_value = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.MinDateChanged, value));
				}
			}
		}

		public DateTime MaxDate
		{
			get { return m_max_value; }
			set
			{
				if (m_max_value != value)
				{
					m_max_value = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.MaxDateChanged, value));
				}
			}
		}

		public bool ShowCheckBox
		{
			get { return m_check_box; }
			set
			{
				if (m_check_box != value)
				{
					m_check_box = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.CheckBox, value));
				}
			}
		}

		public bool SpinControl
		{
			get { return m_spin_ctrl; }
			set
			{
				if (m_spin_ctrl != value)
				{
					m_spin_ctrl = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.ShowSpinCtrl, value));
				}
			}
		}

		public DateTimeFormat Format
		{
			get { return m_format; }
			set
			{
				if (m_format != value)
				{
					m_format = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.FormatChanged, value));
				}
			}
		}

		public string CustomFormatString
		{
			get { return m_custom_format; }
			set
			{
				// String inequality compares content, so assigning an equal string raises nothing,
				// while null counts as different from an empty string.
				if (m_custom_format != value)
				{
					m_custom_format = value;

					OnLogicChanged(this, new DateTimeArgs(DateTimeArgs.EventType.SetCustomFormat, value));
				}
			}
		}

		/// <summary>
		/// Passes the sender on unchanged; EventReceiver supplies this object as the sender.
		/// </summary>
		protected void OnDropDown(Object o, EventArgs e)
		{
			if (m_drop_down != null)
			{
				m_drop_down(o, e);
			}
		}

		public event EventHandler DropDown
		{
			add
			{
				m_drop_down += value;
			}
			remove
			{
				m_drop_down -= value;
			}
		}

		public event EventHandler ValueChanged
		{
			add
			{
				m_value_changed += value;
			}
			remove
			{
				m_value_changed -= value;
			}
		}
	}
}
