/*
 * Groups commands under an id and a settable display Text. Commands are stored in a
 * CommandCollection keyed by each command's CommandId, so one id maps to at most one command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    // A named collection of commands
    public class Category
    {
        private CommandCollection m_commands;


        public Category(string id)
        {
            CategoryId = id;
            m_commands = new CommandCollection();
        }


        public string CategoryId
        {
            get;
            private set;
        }


        public string Text
        {
            get;
            set;
        }


        public IEnumerable<IBaseCommand> Commands
        {
            get { return m_commands.Values; }
        }


        // Add a command to this category
        public void AddCommand(IBaseCommand command)
        {
            // Adding a command whose id is already present replaces the earlier one rather than
            // throwing.
            m_commands[command.CommandId] = command;
        }


        // Remove a command from this category
        public void RemoveCommand(String commandId)
        {
            // Unknown ids are ignored.
            if (m_commands.ContainsKey(commandId))
                m_commands.Remove(commandId);
        }
    }
}
