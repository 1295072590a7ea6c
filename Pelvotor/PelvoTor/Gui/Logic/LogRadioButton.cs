using System;
using PelvoTor.api.v0600;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Logic
{
/// <summary>
/// A logical radio button
/// </summary>
public class LogRadioButton : LogButton
{
	/// <summary>
	/// Ctor
	/// </summary>
	public LogRadioButton() : base()
	{
		AlignText = AlignH.Left;
	}

	/// <summary>
	/// The style of the button
	/// </summary>
	public ButtonStyle	Style
	{
		get
		{
			return m_style;
		}

		set
		{
			if (m_style != value)
			{
				m_style = value;
				OnStyleChanged();
			}
		}
	}

	/// <summary>
	/// If the check button is checked
	/// </summary>
	public bool			Checked
	{
		get
		{
			return m_checkState == NWCheckState.Checked;
		}

		set
		{
			NWCheckState checkState = NWCheckState.Unchecked;
			if (value)
			{
				checkState = NWCheckState.Checked;
			}
			// Events are raised only when the state changes, so receiving the same check state
			// from a parent does nothing.
			if (m_checkState != checkState)
			{
				m_checkState = checkState;
				OnCheckStateChanged();
			}
		}
	}

	/// <summary>
	/// Handle an event which has been handed down from a parent item
	/// </summary>
	public override void EventReceiver(object sender, EventArgs e)
	{
		if (e == null) {
			throw new ArgumentNullException("e");
		}

		CheckArgs checkArgs = e as CheckArgs;
		if (checkArgs != null) {
			// Any state other than Checked becomes unchecked.
			Checked = checkArgs.CheckState == NWCheckState.Checked;
			return;
		}

		base.EventReceiver(sender, e);
	}

	/// <summary>
	/// Sends out an event to all registered listeners
	/// </summary>
	protected void OnStyleChanged()
	{
		OnLogicChanged(this, new NWButtonStyleArgs(Style));
	}

	/// <summary>
	/// Sends out an event to all registered listeners
	/// </summary>
	protected void OnCheckStateChanged()
	{
		// CheckEvent listeners run before the general logic-changed notification.
		if (CheckEvent != null)
		{
			CheckEvent(m_checkState);
		}

		// sent out an event to notify states have changed
		OnLogicChanged(this, new CheckArgs(m_checkState));
	}

	/// <summary>
	/// Raised when the check state changes
	/// </summary>
	public event CheckArgs.Handler		CheckEvent;

	private ButtonStyle					m_style = ButtonStyle.Normal;
	private NWCheckState				m_checkState = NWCheckState.Unchecked;
}
}
