using System;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Encapsulates the common implementation required to support the ICommandSource interface.  This
    /// allows consumers to create their own custom command sources without duplicating the command
    /// source code.
    /// </summary>
    /// <typeparam name="ParentType">The DependencyObject parent type.</typeparam>
    public sealed class CommandSourceImpl<ParentType> : ICommandSourceImpl
        where ParentType : DependencyObject, ICommandSourceImplHook, IInputElement
    {
        /// <summary>
        /// Initializes a new instance of CommandSourceImpl.
        /// </summary>
        /// <param name="parent">The command source object.</param>
        /// <exception cref="ArgumentNullException">Thrown if the parent is null.</exception>
        public CommandSourceImpl(ParentType parent)
        {
            // Every property accessor and Execute read from the parent, so a null parent would
            // fail later and further from its cause.
            if (parent == null)
                throw new ArgumentNullException("parent");

            m_parent = parent;
            // Held as a field so that the same delegate instance is passed to both += and -=. A
            // fresh delegate could fail to unsubscribe and leave the old command holding this
            // object.
            m_canExecuteChangedHandler = CanExecuteChanged;
        }

        /// <summary>
        /// Initializes the dependency properties.
        /// </summary>
        static CommandSourceImpl()
        {
            // The properties are registered with ParentType as owner, so each closed generic type
            // registers its own set. Registering the same owner type twice would throw.
            CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ParentType),
                new PropertyMetadata(null, CommandChanged));
            CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object),
                typeof(ParentType), new PropertyMetadata(null));
            CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement),
                typeof(ParentType), new PropertyMetadata(null));
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        public void Execute()
        {
            // Reads Command, CommandParameter and CommandTarget from the parent's property values
            // at the moment of the call, not from cached copies.
            Execute(m_parent);
        }

        public ICommand Command
        {
            get { return GetCommand(m_parent); }
            set { SetCommand(m_parent, value); }
        }

        public object CommandParameter
        {
            get { return GetCommandParameter(m_parent); }
            set { SetCommandParameter(m_parent, value); }
        }

        public IInputElement CommandTarget
        {
            get { return GetCommandTarget(m_parent); }
            set { SetCommandTarget(m_parent, value); }
        }

        /// <summary>
        /// Hooks up the command as necessary.  This is typically used to configure any delegates
        /// or handlers required by the command source implementation.  This method should be
        /// invoked when the associated command changes.
        /// </summary>
        /// <param name="oldCommand">The old command to unhook or null if no command is currently specified.</param>
        /// <param name="newCommand">The new command to hook up or null if no command is being assigned.</param>
        public void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            // The old command is unhooked first so this source never listens to two commands at
            // once.
            RemoveCommand(oldCommand);
            AddCommand(newCommand);
        }

        /// <summary>
        /// Invoked when the command changes.
        /// </summary>
        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds only because the properties are registered with ParentType as owner.
            // The parent's hook is called so it can add its own work around HookUpCommand.
            ParentType parent = (ParentType)d;
            parent.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        /// <summary>
        /// Removes the old command.
        /// </summary>
        private void RemoveCommand(ICommand oldCommand)
        {
            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= m_canExecuteChangedHandler;
            }
        }

        /// <summary>
        /// Adds the new command.
        /// </summary>
        private void AddCommand(ICommand newCommand)
        {
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += m_canExecuteChangedHandler;
            }
        }

        /// <summary>
        /// Determines if the command can execute.
        /// </summary>
        private void CanExecuteChanged(Object sender, EventArgs e)
        {
            // CanExecute is re-evaluated with the current parameter and target rather than
            // trusting the sender. The parent then gets the result as a bool, for example to
            // enable or disable itself.
            if (CommandHelper.CanExecute(m_parent, Command, CommandParameter, CommandTarget))
            {
                m_parent.CanExecuteChanged(true);
            }
            else
            {
                m_parent.CanExecuteChanged(false);
            }
        }

        #region Dependency property helpers

        public static DependencyProperty CommandProperty { get; private set; }
        public static DependencyProperty CommandParameterProperty { get; private set; }
        public static DependencyProperty CommandTargetProperty { get; private set; }

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        public static IInputElement GetCommandTarget(DependencyObject obj)
        {
            return (IInputElement)obj.GetValue(CommandTargetProperty);
        }

        public static void SetCommandTarget(DependencyObject obj, IInputElement value)
        {
            obj.SetValue(CommandTargetProperty, value);
        }

        #endregion

        public static void Execute(DependencyObject obj)
        {
            // The object itself is passed as the source element, so obj must implement
            // IInputElement or the cast throws.
            CommandHelper.Execute((IInputElement)obj, GetCommand(obj), GetCommandParameter(obj), GetCommandTarget(obj));
        }

        #region Private data

        private readonly ParentType m_parent;
        private EventHandler m_canExecuteChangedHandler;

        #endregion
    }
}
