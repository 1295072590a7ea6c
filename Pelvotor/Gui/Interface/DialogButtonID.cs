/*
 * Zero-based identifiers for up to four dialog buttons, so Button1 is 0 and Button4 is 3.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum DialogButtonID
	{
		Button1 = 0,
		Button2 = 1,
		Button3 = 2,
		Button4 = 3,
	}
}
