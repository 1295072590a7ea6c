using Autodesk.Pelvotor.Gui.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// Exception thrown when a command handler cannot be added to the manager
    /// </summary>
    public class CommandHandlerException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CommandHandlerException():
            base()
        {
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">Error message</param>
        public CommandHandlerException(string message):
            base(message)
        {
        }

        /// <summary>
        /// Exception constructor
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Inner exception</param>
        public CommandHandlerException(string message, Exception inner):
            base(message, inner)
        {

        }
    }
    /// <summary>
    /// Manages a number of command handler instances.  This can be subclasses to provide default behaviour.
    /// </summary>
    public class NWCommandHandlerManager: ICommandHandlerManager, ICommandHandler
    {
        /// <summary>
        /// Add a handler to the collection
        /// </summary>
        /// <param name="handler">Handler to add</param>
        public virtual void AddHandler(ICommandHandler handler)
        {
            // The same handler instance is added only once; order of addition sets lookup
            // priority.
            if (!commandHandlerCollection.Contains(handler))
                commandHandlerCollection.Add(handler);
        }

        #region Command Handler Methods

        /// <summary>
        /// Locate execute delegate for requested event in any of the handlers in the collection
        /// </summary>
        /// <param name="command">Command for which to search</param>
        /// <param name="handlerType">Handler type</param>
        /// <returns>First delegate of handlerType found, or null</returns>
        public Delegate FindExecuteHandler(IBaseCommand command, Type handlerType)
        {
            Delegate del = null;

            // The first handler in insertion order that supplies a delegate wins; later ones are
            // not consulted.
            for (int i = 0; i < commandHandlerCollection.Count; i++)
            {
                del = commandHandlerCollection[i].FindExecuteHandler(command, handlerType);
                if (del != null)
                    break;
            }

            // Null when no handler defines the method, including with an empty collection.
            return del;
        }
        /// <summary>
        /// Locate canexecute delegate for requested event in any of the handlers in the collection
        /// </summary>
        /// <param name="command">Command for which to search</param>
        /// <param name="handlerType">Handler type</param>
        /// <returns>First delegate of handlerType found, or null</returns>
        public Delegate FindCanExecuteHandler(IBaseCommand command, Type handlerType)
        {
            Delegate del = null;

            // Earliest-added handler wins, as for execute handlers.
            for (int i = 0; i < commandHandlerCollection.Count; i++)
            {
                del = commandHandlerCollection[i].FindCanExecuteHandler(command, handlerType);
                if (del != null)
                    break;
            }

            return del;
        }
        /// <summary>
        /// Locate init handler for requested event in any of the handlers in the collection
        /// </summary>
        /// <param name="menu">Menu for which to search</param>
        /// <param name="handlerType">Handler type</param>
        /// <returns>First delegate of handlerType found, or null</returns>
        public Delegate FindPopupInitHandler(IPopupMenu menu, Type handlerType)
        {
            Delegate del = null;

            // Earliest-added handler wins; null if none define the method.
            for (int i = 0; i < commandHandlerCollection.Count; i++)
            {
                del = commandHandlerCollection[i].FindPopupInitHandler(menu, handlerType);
                if (del != null)
                    break;
            }

            return del;
        }
        /// <summary>
        /// Locate opening handler for requested event in any of the handlers in the collection
        /// </summary>
        /// <param name="menu">Menu for which to search</param>
        /// <param name="handlerType">Handler type</param>
        /// <returns>First delegate of handlerType found, or null</returns>
        public Delegate FindPopupHandler(IPopupMenu menu, Type handlerType)
        {
            Delegate del = null;

            // Earliest-added handler wins; null if none define the method.
            for (int i = 0; i < commandHandlerCollection.Count; i++)
            {
                del = commandHandlerCollection[i].FindPopupHandler(menu, handlerType);
                if (del != null)
                    break;
            }

            return del;
        }
        /// <summary>
        /// Locate closed handler for requested event in any of the handlers in the collection
        /// </summary>
        /// <param name="menu">Menu for which to search</param>
        /// <param name="handlerType">Handler type</param>
        /// <returns>First delegate of handlerType found, or null</returns>
        public Delegate FindPopupClosedHandler(IPopupMenu menu, Type handlerType)
        {
            Delegate del = null;

            // Earliest-added handler wins; null if none define the method.
            for (int i = 0; i < commandHandlerCollection.Count; i++)
            {
                del = commandHandlerCollection[i].FindPopupClosedHandler(menu, handlerType);
                if (del != null)
                    break;
            }

            return del;
        }


        #endregion
        /// <summary>
        /// Collection of handlers served by this manager
        /// </summary>
        private List<ICommandHandler> commandHandlerCollection = new List<ICommandHandler>();
    }

}
