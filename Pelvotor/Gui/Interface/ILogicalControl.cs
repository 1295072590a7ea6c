/*
 * Toolkit-independent side of a control. It knows its parent composite and its IPhysicalControl,
 * raises events when its logic, focus, size or position change, and carries state such as
 * enablement, visibility, error text and cursor. EventReceiver has the standard EventHandler
 * shape, so it can be attached directly to events.
 */
using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ILogicalControl : IHelp, IContextMenu
	{
		ILogicalComposite ParentControl
		{
			get;
			set;
		}

		IPhysicalControl PhysicalControl
		{
			get;
			set;
		}

		void EventReceiver(object sender, EventArgs e);

		event EventHandler LogicChanged;

		event EventHandler FocusChanged;

		event EventHandler SizeChanged;

		event EventHandler Moved;

		string Name
		{
			get;
			set;
		}

		string ToolTip
		{
			get;
			set;
		}

		bool Enabled
		{
			get;
			set;
		}

		/// <summary>
		/// Hidden and Visible are separate settable properties, not one flag.
		/// </summary>
		bool Hidden
		{
			get;
			set;
		}

		bool Visible
		{
			get;
			set;
		}

		bool AutoSize
		{
			get;
			set;
		}

		bool ExternalSpacing
		{
			get;
			set;
		}

		string ErrorText
		{
			get;
			set;
		}

		bool ShowError
		{
			get;
			set;
		}

		bool HasFocus();

		void SetFocus();

		void Refresh();

		Size Size
		{
			get;
			set;
		}

		Point Location
		{
			get;
		}

		CursorStyle Cursor
		{
			get;
			set;
		}

		/// <summary>
		/// Shows the control as a dialog whose buttons come from DialogButtons, optionally with a
		/// caption, and returns an NWDialogResult.
		/// </summary>
		NWDialogResult ShowDialog(DialogButtons buttonCombi);

		NWDialogResult ShowDialog(DialogButtons buttonCombi, string caption);
	}
}
