using System;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// Logical controller for editable controls, holding validation and input mask state.
	/// </summary>
	public abstract class LogEditControl : LogControl
	{
		private bool m_show_invalid;
		/// <summary>
		/// Whether the control displays its contents as invalid.
		/// Changing this raises a logic change with an
		/// EditControlArgs e object.
		/// </summary>
		public bool ShowInvalid
		{
			set
			{
				// The event fires only on an actual change, so a value echoed back from the
				// physical control cannot loop endlessly.
				if (m_show_invalid != value)
				{
					m_show_invalid = value;
					OnLogicChanged(this,
						new EditControlArgs(EditControlArgs.EventType.ShowInvalid,
						m_show_invalid));
				}
			}
			get
			{
				return m_show_invalid;
			}
		}

		/// <summary>
		/// Access to the validator object if configured.
		/// </summary>
		public IInputValidator Validator
		{
			set
			{
				// Unlike ShowInvalid, the validator and mask raise a change event on every set,
				// even when the value is unchanged.
				m_validator = value;
				OnLogicChanged(this, new EditControlArgs(EditControlArgs.EventType.ValidatorChanged, m_validator));
			}
			get
			{
				return m_validator;
			}
		}

		/// <summary>
		/// The string input mask to be interpreted if one is provided.
		/// </summary>
		public string InputMask
		{
			set
			{
				m_input_mask = value;
				OnLogicChanged(this, new EditControlArgs(EditControlArgs.EventType.InputMaskChanged, m_input_mask));
			}
			get
			{
				return m_input_mask;
			}
		}

		/// <summary>
		/// When overridden, gets and sets the user input data value.
		/// </summary>
		public abstract object InputData { get; set; }

		/// <summary>
		/// Receives NWEventargs e from base contol with value e.Value
		/// </summary>
		public override void EventReceiver(object sender, EventArgs e)
		{
			// A null event is rejected outright rather than passed down, so every receiver up the
			// chain sees non-null arguments.
			if (e == null)
				throw new ArgumentNullException("e");
			EditControlArgs eArgs = e as EditControlArgs;
			if (eArgs != null)
			{
				switch (eArgs.Type)
				{
					// Only the ShowInvalid type from the physical control is applied; other edit
					// event types are accepted and dropped.
					case EditControlArgs.EventType.ShowInvalid:
						{
							ShowInvalid = (bool)eArgs.Value;
						}
						break;
				}
			}
			else
				base.EventReceiver(sender, e);
		}
		private IInputValidator m_validator;
		private string m_input_mask = string.Empty;
	}
}
