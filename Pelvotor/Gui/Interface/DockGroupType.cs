/*
 * Ways to arrange a group of docks: as tabs, or tiled horizontally or vertically.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum DockGroupType
	{
		Tab = 0,
		HorizontalTile = 1,
		VerticalTile = 2,
	}
}
