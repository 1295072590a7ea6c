using Autodesk.Pelvotor.Gui.Interface;
using System;
using System.Linq;
using System.Reflection;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// Command handler base, derive from this to create custom commands
    /// </summary>
    public abstract class NWCommandHandler: ICommandHandler
    {
        /// <summary>
        /// Search for an auto-wired command OnExecute method based on conventions
        /// </summary>
        public Delegate FindExecuteHandler(IBaseCommand command, Type handlerType)
        {
            // Handlers are public instance methods named "<CommandId>_OnExecute" on the derived
            // class.
            string method_name = command.CommandId + "_OnExecute";
            return FindHandler(method_name, handlerType);
        }

        /// <summary>
        /// Search for an auto-wired command Can_Execute method based on conventions
        /// </summary>
        public Delegate FindCanExecuteHandler(IBaseCommand command, Type handlerType)
        {
            string method_name = command.CommandId + "_CanExecute";
            return FindHandler(method_name, handlerType);
        }

        /// <summary>
        /// Search for an auto-wired popup init method based on conventions
        /// </summary>
        public Delegate FindPopupInitHandler(IPopupMenu menu, Type handlerType)
        {
            string method_name = menu.CommandId + "_PopupInit";
            return FindHandler(method_name, handlerType);
        }

        /// <summary>
        /// Search for an auto-wired popup Popup_Opening method based on conventions
        /// </summary>
        public Delegate FindPopupHandler(IPopupMenu menu, Type handlerType)
        {
            string method_name = menu.CommandId + "_PopupOpening";
            return FindHandler(method_name, handlerType);
        }

        /// <summary>
        /// Search for an auto-wired popup Popup_Closed method based on conventions
        /// </summary>
        public Delegate FindPopupClosedHandler(IPopupMenu menu, Type handlerType)
        {
            string method_name = menu.CommandId + "_PopupClosed";
            return FindHandler(method_name, handlerType);
        }


        /// <summary>
        /// Attempt to locate a method info with the given name on this object using the handlerType as a guide.
        /// If such a method is found, return a delegate of type handlerType which represents that method
        /// 
        /// We need to do it this way, in order to avoid immediate assembly loading of WinForms
        /// </summary>
        private Delegate FindHandler(string methodName, Type handlerType)
        {
            // Only public instance methods are searched; static or non-public handlers are not
            // found.
            MethodInfo method_info = GetType().
                GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);

            if (method_info != null)
            {
                // CreateDelegate throws if the method signature does not match handlerType.
                return Delegate.CreateDelegate(handlerType, this, method_info);
            }

            // No matching method means the command has no handler in this class.
            return null;
        }


        /// <summary>
        /// Default constructor
        /// </summary>
        protected NWCommandHandler() { }
    }
}
