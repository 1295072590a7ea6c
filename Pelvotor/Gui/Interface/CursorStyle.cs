/*
 * Cursor shapes a logical control can take through ILogicalControl.Cursor, with Default as zero.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum CursorStyle
	{
		Default = 0,
		Arrow = 1,
		Cross = 2,
		Help = 3,
		Wait = 4,
		Hand = 5,
		NotAllowed = 6,
	}
}
