using System.Windows.Forms;
using System.Drawing;

using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

using Control = System.Windows.Forms.Control;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
	#region WinformsBridge
	/// <summary>
	/// The WinformsBridge class is a static utility class, consisting of 
	/// static Winforms API wrapper methods.
	/// </summary>
	public abstract class WinformsBridge
	{
		#region Event Wrappers
		/// <summary>
		/// Defines a NWKeyArgs object from a WinForms KeyEventArgs object.
		/// </summary>
		/// <param name="e"> The WinForms keyboard event arguments object </param>
		/// <returns> The PelvoTor key event arguments </returns>
		public static NWKeyArgs DefineKeyEvent( KeyEventArgs e )
		{
			NWKeyArgs args = new NWKeyArgs();
			args.Key = e.KeyCode;
			args.KeyCombo = e.KeyData;
			args.Suppress = e.SuppressKeyPress;
			// Modifiers are read from the live keyboard state through Control.ModifierKeys rather
			// than from e.Modifiers.
			SetEventModifiers(args);

			return args;
		}

		/// <summary>
		/// Defines a NWMouseArgs mouse event arguments from a WinForms MouseEventArgs object and the location point.
		/// 
		/// The screen position is the absolute position of the event on the screen.
		/// </summary>
		/// <param name="control"> The current control </param>
		/// <param name="e"> The WinForms MouseEventArgs object with data from the event </param>
		/// <returns> The PelvoTor mouse event arguments </returns>
		public static NWMouseArgs DefineMouseEvent( Control control, MouseEventArgs e )
		{
			NWMouseArgs args = new NWMouseArgs();
			args.Position = e.Location;
			// PointToScreen converts the client-relative e.Location into screen coordinates, so
			// control must be the control that raised the event.
			args.ScreenPosition = control.PointToScreen( e.Location );
			args.WheelMove = e.Delta;

			// The WinForms button is a flags value; a combined press, such as Left and Right
			// together, matches no case and maps to None.
			switch ( e.Button )
			{
				case MouseButtons.Left :
					args.Button = NWMouseButton.Left;
					break;
				case MouseButtons.Right :
					args.Button = NWMouseButton.Right;
					break;
				case MouseButtons.Middle :
					args.Button = NWMouseButton.Middle;
					break;
				default :
					args.Button = NWMouseButton.None;
					break;
			}

			// Set modifier and button states
			SetEventModifiers(args);
			// Buttons holds every button currently held down, while Button holds only the button
			// that raised this event.
			SetEventButtons(args);

			return args;
		}

		/// <summary>
		/// Sets the PelvoTor key and mouse event argument's key modifier states.
		/// </summary>
		/// <param name="e"> Event argument to set values for </param>
		public static void SetEventModifiers( NWInputArgs e )
		{
			// Modifiers are reset first, so flags from an earlier use of the same args object do
			// not carry over.
			e.Modifiers = NWModifier.None;
			Keys modifierKeys = Control.ModifierKeys;
			if ( (modifierKeys & Keys.Alt) == Keys.Alt ) 
				e.Modifiers |= NWModifier.Alt;
			if ( (modifierKeys & Keys.Control) == Keys.Control ) 
				e.Modifiers |= NWModifier.Control;
			if ( (modifierKeys & Keys.Shift) == Keys.Shift ) 
				e.Modifiers |= NWModifier.Shift;
		}

		/// <summary>
		/// Sets the PelvoTor mouse event argument's mouse button states.
		/// </summary>
		/// <param name="e"> Event argument to set values for </param>
		public static void SetEventButtons( NWMouseArgs e )
		{
			// Set the button state
			MouseButtons buttonKeys = Control.MouseButtons;

			// Buttons is OR-ed without being cleared first, so it relies on the args object
			// starting with no buttons set.
			if ( (buttonKeys & MouseButtons.Left) == MouseButtons.Left )
				e.Buttons |= NWMouseButton.Left;
			if ( (buttonKeys & MouseButtons.Middle) == MouseButtons.Middle ) 
				e.Buttons |= NWMouseButton.Middle;
			if ( (buttonKeys & MouseButtons.Right) == MouseButtons.Right ) 
				e.Buttons |= NWMouseButton.Right;
		}
		#endregion

		#region Property Converters
		/// <summary>
		/// Gets the PelvoTor DockPosition from a specified WinForms DockStyle
		/// </summary>
		/// <param name="dockStyle"> Winforms dock style </param>
		/// <returns> PelvoTor dock position </returns>
		public static DockPosition GetDockPos( DockStyle dockStyle )
		{
			switch (dockStyle)
			{
				case DockStyle.Left :
					return DockPosition.Left;
				case DockStyle.Right :
					return DockPosition.Right;
				case DockStyle.Top :
					return DockPosition.Top;
				case DockStyle.Bottom :
					return DockPosition.Bottom;
				case DockStyle.Fill :
					return DockPosition.Fill;
				// Any other value, including None, maps to None.
				default :
					return DockPosition.None;
			}
		}

		/// <summary>
		/// Gets the WinForms dock style from a PelvoTor DockPosition
		/// </summary>
		/// <param name="dockPos"> PelvoTor dock position </param>
		/// <returns> Winforms dock style </returns>
		public static DockStyle GetDockStyle( DockPosition dockPos )
		{
			switch (dockPos)
			{
				case DockPosition.Left :
					return DockStyle.Left;
				case DockPosition.Right :
					return DockStyle.Right;
				case DockPosition.Top :
					return DockStyle.Top;
				case DockPosition.Bottom :
					return DockStyle.Bottom;
				case DockPosition.Fill :
					return DockStyle.Fill;
				default :
					return DockStyle.None;
			}
		}
		#endregion

		#region MessageBox Wrappers
		/// <summary>
		/// Gets the PelvoTor message box result from the given WinForms dialog result.
		/// </summary>
		/// <param name="result"> The WinForms dialog result </param>
		/// <returns> The PelvoTor messagebox result </returns>
		public static NWDialogResult GetMessageBoxResult( DialogResult result )
		{
			switch ( result )
			{
				case DialogResult.OK :
					return NWDialogResult.OK;
				case DialogResult.Yes :
					return NWDialogResult.Yes;
				case DialogResult.Retry :
					return NWDialogResult.Retry;
				case DialogResult.Cancel :
					return NWDialogResult.Cancel;
				// An unmapped result also falls back to None.
				case DialogResult.None :
					return NWDialogResult.None;
				case DialogResult.Ignore :
					return NWDialogResult.Ignore;
				case DialogResult.No :
					return NWDialogResult.No;
				case DialogResult.Abort :
					return NWDialogResult.Abort;
				default:
					return NWDialogResult.None;
			}
		}

		/// <summary>
		/// Gets the WinForms message box buttons from the given PelvoTor button types.
		/// </summary>
		/// <param name="buttons"> PelvoTor message box buttons </param>
		/// <returns> Winforms message box buttons </returns>
		public static MessageBoxButtons GetMessageBoxButtons( DialogButtons buttons )
		{
			switch ( buttons )
			{
				case DialogButtons.AbortRetryIgnore :
					return MessageBoxButtons.AbortRetryIgnore;
				case DialogButtons.OK :
					return MessageBoxButtons.OK;
				case DialogButtons.OKCancel :
					return MessageBoxButtons.OKCancel;
				case DialogButtons.RetryCancel :
					return MessageBoxButtons.RetryCancel;
				case DialogButtons.YesNo :
					return MessageBoxButtons.YesNo;
				case DialogButtons.YesNoCancel :
					return MessageBoxButtons.YesNoCancel;
				// An unknown button set falls back to a single OK button, so a message box is
				// always shown with at least one button.
				default :
					return MessageBoxButtons.OK;
			}
		}

		/// <summary>
		/// Gets the WinForms default button from the given PelvoTor button id.
		/// </summary>
		/// <param name="button"> PelvoTor dialog button id </param>
		/// <returns> Winforms message box default button </returns>
		public static MessageBoxDefaultButton GetMessageBoxDefaultButton( DialogButtonID button )
		{
			switch ( button )
			{
				case DialogButtonID.Button2 :
					return MessageBoxDefaultButton.Button2;
				case DialogButtonID.Button3 :
					return MessageBoxDefaultButton.Button3;
				default :
					return MessageBoxDefaultButton.Button1;
			}
		}

		/// <summary>
		/// Gets the WinForms message box icon from the given PelvoTor icon type.
		/// </summary>
		/// <param name="icon"> PelvoTor message box icon </param>
		/// <returns> Winforms message box icon </returns>
		public static MessageBoxIcon GetMessageBoxIcon( NWMessageBox.Icon icon )
		{
			switch ( icon )
			{
				case NWMessageBox.Icon.Warning :
					// WinForms names these icons by their system symbols: Exclamation is the
					// warning icon, Asterisk the information icon and Hand the error icon.
					return MessageBoxIcon.Exclamation;
				case NWMessageBox.Icon.Information :
					return MessageBoxIcon.Asterisk;
				case NWMessageBox.Icon.Question :
					return MessageBoxIcon.Question;
				case NWMessageBox.Icon.Error :
					return MessageBoxIcon.Hand;
				// An unknown icon falls back to the information icon.
				default :
					return MessageBoxIcon.Asterisk;
			}
		}
		#endregion
	}
	#endregion
}
