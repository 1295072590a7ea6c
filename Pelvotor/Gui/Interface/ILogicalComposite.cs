/*
 * Logical control that groups child controls. Children are found by name or by index and returned
 * as plain objects. ChildLogicChanged reports a change in a child, identified by a string sender.
 * InitializeComposite returns a bool, and RefreshLayout takes a force flag.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ILogicalComposite : ILogicalControl, IHelp, IContextMenu
	{
		string Title
		{
			get;
			set;
		}

		event ChildLogicChangeHandler ChildLogicChanged;

		bool InitializeComposite();

		int ControlCount
		{
			get;
		}

		object GetControl(string controlName);

		object this[int index]
		{
			get;
		}

		bool ShowBorder
		{
			get;
			set;
		}

		bool InternalSpacing
		{
			get;
			set;
		}

		object DefaultFocus
		{
			get;
			set;
		}

		void RefreshLayout(bool force);
	}
}
