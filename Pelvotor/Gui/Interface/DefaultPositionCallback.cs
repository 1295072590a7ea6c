/*
 * Callback that takes no arguments and returns a Point when asked.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public delegate Point DefaultPositionCallback();
}
