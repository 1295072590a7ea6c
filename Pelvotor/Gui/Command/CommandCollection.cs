using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    // A set of commands keyed by command id
    public class CommandCollection : Dictionary<string, IBaseCommand>
    {
        /// <summary>
        /// Later commands overwrite earlier ones with the same id, so the last duplicate wins
        /// instead of throwing as Dictionary.Add would.
        /// </summary>
        public void Add(IEnumerable<IBaseCommand> commands)
        {
            foreach (IBaseCommand command in commands)
                this[command.CommandId] = command;
        }

        public void Add(CommandCollection commands)
        {
            // Copies by id, so entries already present under the same id are replaced.
            Add(commands.Values);
        }
    }


    // buttons or menu items can be in various categories
    public class CategoryCollection : Dictionary<string, Category> { }
}
