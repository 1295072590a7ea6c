/*
 * Two button appearance choices, Button and Normal, numbered from zero.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum ButtonStyle
	{
		Button = 0,
		Normal = 1,
	}
}
