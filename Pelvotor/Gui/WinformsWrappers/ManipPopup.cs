using System;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
/// <summary>
/// Shows a control as a borderless popup window
/// </summary>
public class ManipPopup
{
	/// <summary>
	/// Static state allows only one popup at a time; a second PopupI call replaces the references
	/// to the first popup.
	/// </summary>
	private static Form m_dropdown;
	private static Control m_button;
	private static EventHandler LoseFocus;

	/// <summary>
	/// Informs the Property of a close
	/// </summary>
	public delegate void PopupClose();

	/// <summary>
	/// Sets the close callback and displays the popup
	/// </summary>
	/// <param name="pos">Where to show the popup</param>
	/// <param name="closeCallback">The function to be called when the popup closes</param>
	/// <param name="ctrl">The control to display as popup</param>
	protected static void PopupI(Point pos, PopupClose closeCallback,
		Control ctrl)
	{
		PopupI(pos, closeCallback, ctrl, true);
	}

	/// <summary>
	/// As above; focus says whether the shown control takes the focus (the newer SliderPopup
	/// asks for it, the newer ColorPopup opens its picker itself and does not).
	/// </summary>
	protected static void PopupI(Point pos, PopupClose closeCallback,
		Control ctrl, bool focus)
	{
		m_dropdown = new Form();
		m_dropdown.Location = pos;
		m_dropdown.SizeGripStyle = SizeGripStyle.Hide;
		m_dropdown.FormBorderStyle = FormBorderStyle.None;
		m_dropdown.StartPosition = FormStartPosition.Manual;
		m_dropdown.ControlBox = false;
		m_dropdown.ShowIcon = false;
		m_dropdown.ShowInTaskbar = false;
		m_dropdown.AutoSize = false;
		// The close callback runs when the form is disposed, so every way of closing the popup
		// reports it.
		m_dropdown.Disposed += delegate (object sender, EventArgs e)
		{
			closeCallback.Invoke();
		};


		m_button = ctrl;
		Size size = ctrl.Size;
		// Reparenting the control into the popup form means the popup owns it, and
		// button_LoseFocus disposes it.
		ctrl.Parent = m_dropdown;

		ctrl.LostFocus += delegate (object sender, EventArgs e)
		{
			button_LoseFocus();
		};

		ctrl.SizeChanged += new EventHandler(ctrl_SizeChanged);

		m_dropdown.MinimumSize = new Size(1, 1);
		m_dropdown.ClientSize = size;
		m_dropdown.Show();
		ctrl.Show();
		if (focus)
			ctrl.Focus();
	}

	// handle stuff changing in the list
	private static void ctrl_SizeChanged(object sender, EventArgs e)
	{
		// Keeps the popup sized to the hosted control as its content changes.
		m_dropdown.ClientSize = m_button.Size;
	}

	/// <summary>
	/// Special button focus change handling
	/// </summary>
	protected static void button_LoseFocus()
	{
		if (m_button != null)
		{
			// close the popup
			m_button.Dispose();
			// References are cleared so a second focus loss does nothing.
			m_button = null;
		}
		if (m_dropdown != null)
		{
			m_dropdown.Dispose();
			m_dropdown = null;
		}
	}
}
}
