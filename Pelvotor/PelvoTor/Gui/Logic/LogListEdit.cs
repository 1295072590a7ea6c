using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Logic
{
	/// <summary>
	/// Logical controller for editable combo controls of all
	/// flavours, OwnerDraw, Editable, EditableListItem, etc.
	/// Supports notification via Notify
	/// </summary>
	public class LogListEdit : LogCombo
	{
		#region Constructors
		/// <summary>
		/// Adds no behaviour of its own; it uses the combo logic unchanged under a separate type.
		/// </summary>
		public LogListEdit()
		{
		}
		#endregion
	}
}
