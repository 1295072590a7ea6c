/*
 * Panel created by AddGridPanel, with EqualColumns and EqualRows flags for its columns and rows.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IGridLayout : IControlLayout, IControlLayoutItem
	{
		bool EqualColumns
		{
			get;
			set;
		}

		bool EqualRows
		{
			get;
			set;
		}
	}
}
