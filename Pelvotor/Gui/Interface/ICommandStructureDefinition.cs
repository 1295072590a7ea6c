/*
 * Root of a command structure, which enumerates its categories of command definitions and its
 * popup menu definitions, both read-only.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandStructureDefinition
	{
		IEnumerable<ICategoryDefinition> Categories
		{
			get;
		}

		IEnumerable<IPopupMenuDefinition> PopupMenus
		{
			get;
		}
	}
}
