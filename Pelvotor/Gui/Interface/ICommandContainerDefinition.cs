/*
 * Editable sequence of command references, where commands can be appended, inserted at an index,
 * or removed by their string Id.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandContainerDefinition : ICommandStructureElement
	{
		IEnumerable<ICommandRefDefinition> Commands
		{
			get;
		}

		void AddCommand(ICommandRefDefinition cmd);

		void InsertCommand(ICommandRefDefinition cmd, int index);

		void RemoveCommand(string Id);
	}
}
