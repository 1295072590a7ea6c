/*
 * Node of a layout tree, carrying cell and layout properties, a settable Name and a read-only
 * LayoutType.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IControlLayoutItem
	{
		CellProperties CellProperties
		{
			get;
			set;
		}

		LayoutProperties LayoutProperties
		{
			get;
			set;
		}

		ControlLayoutType LayoutType
		{
			get;
		}

		string Name
		{
			get;
			set;
		}
	}
}
