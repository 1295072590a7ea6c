/*
 * Holds a popup menu that can be assigned and shows it at a given Point.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IContextMenu
	{
		IPopupMenu ContextMenu
		{
			get;
			set;
		}

		void ShowContextMenu(Point pos);
	}
}
