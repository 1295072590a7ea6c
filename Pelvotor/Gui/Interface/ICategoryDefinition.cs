/*
 * Category of command definitions, where AddCommand takes a definition and Commands enumerates the
 * category's definitions.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICategoryDefinition : ICommandStructureElement
	{
		IEnumerable<IBaseCommandDefinition> Commands
		{
			get;
		}

		void AddCommand(IBaseCommandDefinition cmd);
	}
}
