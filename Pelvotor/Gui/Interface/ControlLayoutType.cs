/*
 * Kinds of layout item that IControlLayoutItem.LayoutType reports, so callers can tell plain
 * controls and control references from panels and spacers.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum ControlLayoutType
	{
		SimpleControl = 0,
		ControlRef = 1,
		Panel = 2,
		SplitterPanel = 3,
		GridPanel = 4,
		FlowPanel = 5,
		Spacer = 6,
	}
}
