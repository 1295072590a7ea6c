/*
 * Shared static registry mapping a definition's runtime type to the initializer that builds its
 * command object, with one table for command definitions and one for command references; a type
 * must be registered before a definition of it is passed in.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    public static class CommandFactory
    {
        private static Dictionary<Type, CommandInitializer> m_command_types = new Dictionary<Type, CommandInitializer>();
        private static Dictionary<Type, CommandRefInitializer> m_commandref_types = new Dictionary<Type, CommandRefInitializer>();

        public static void RegisterCommandType(Type commandDefType, CommandInitializer initFunction)
        {
            // Registering the same type twice throws, because Dictionary.Add rejects duplicate
            // keys.
            m_command_types.Add(commandDefType, initFunction);
        }

        public static IBaseCommand CreateCommand(IBaseCommandDefinition commandProps)
        {
            // Lookup uses the exact runtime type, so a subclass of a registered type needs its own
            // entry; an unregistered type makes the indexer throw KeyNotFoundException.
            Type commandDefType = commandProps.GetType();

            if (m_command_types[commandDefType] != null)
            {
                return m_command_types[commandDefType](commandProps);
            }

            return null;
        }

        public static void RegisterCommandRefType(Type commandRefType, CommandRefInitializer initFunction)
        {
            m_commandref_types.Add(commandRefType, initFunction);
        }

        public static IBaseCommand CreateCommandRef(ICommandRefDefinition cmdRefProps)
        {
            Type commandDefType = cmdRefProps.GetType();

            if (m_commandref_types[commandDefType] != null)
            {
                return m_commandref_types[commandDefType](cmdRefProps);
            }

            return null;
        }
    }
}
