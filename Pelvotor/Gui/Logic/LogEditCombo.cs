/*
 * Subclass of LogCombo that adds no members, so it behaves exactly like LogCombo.
 */
namespace Autodesk.Pelvotor.Gui.Logic
{
	public class LogEditCombo : LogCombo
	{
	}
}
