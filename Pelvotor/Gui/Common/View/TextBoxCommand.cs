using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// A Text Box control that supports commands.
    /// </summary>
    public class TextBoxCommand : TextBox, ICommandSource, ICommandSourceImplHook
    {
        /// <summary>
        /// Initializes an instance of TextBoxCommand.
        /// </summary>
        public TextBoxCommand()
        {
            m_command_source_impl = new CommandSourceImpl<TextBoxCommand>(this);
        }

        #region UIElement overrides

        /// <summary>
        /// Override the parent implmentation to execute the command.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // The base handler runs first so normal text input processing still occurs before the
            // command runs.
            base.OnPreviewKeyDown(e);

            Key key = e.Key;

            switch (key)
            {
                // Only Return runs the command, and the event is not marked handled, so Enter
                // still routes on.
                case Key.Return:
                    m_command_source_impl.Execute();
                    return;

                default:
                    return;
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            // Also runs the command on focus loss, so a single edit followed by Enter and then a
            // focus change executes the command twice.
            m_command_source_impl.Execute();
        }

        #endregion

        #region Command

        /// <summary>
        /// We have to expose the implementation through this property implementation
        /// because the command source implementation is expecting to read and write
        /// the actual dependency property and we're hoodwinking it.
        /// </summary>
        public ICommand Command
        {
            get { return m_command_source_impl.Command; }
            set { m_command_source_impl.Command = value; }
        }

        #endregion

        #region CommandTarget

        /// <summary>
        /// We have to expose the implementation through this property implementation
        /// because the command source implementation is expecting to read and write
        /// the actual dependency property and we're hoodwinking it.
        /// </summary>
        public IInputElement CommandTarget
        {
            get { return m_command_source_impl.CommandTarget; }
            set { m_command_source_impl.CommandTarget = value; }
        }

        #endregion

        #region CommandParameter

        /// <summary>
        /// We have to expose the implementation through this property implementation
        /// because the command source implementation is expecting to read and write
        /// the actual dependency property and we're hoodwinking it.
        /// </summary>
        public object CommandParameter
        {
            get { return m_command_source_impl.CommandParameter; }
            set { m_command_source_impl.CommandParameter = value; }
        }

        #endregion

        #region Dependency property hookups

        public static DependencyProperty CommandProperty
        {
            // Returns the property that CommandSourceImpl registered with TextBoxCommand as owner,
            // so XAML bindings and the wrapper properties share one value.
            get { return CommandSourceImpl<TextBoxCommand>.CommandProperty; }
        }

        public static DependencyProperty CommandParameterProperty
        {
            get { return CommandSourceImpl<TextBoxCommand>.CommandParameterProperty; }
        }

        public static DependencyProperty CommandTargetProperty
        {
            get { return CommandSourceImpl<TextBoxCommand>.CommandTargetProperty; }
        }

        #endregion

        #region ICommandSourceImplHook

        /// <summary>
        /// Hooks up the command as necessary.  This is typically used to configure any delegates
        /// or handlers required by the command source implementation.  This method should be
        /// invoked when the a new command is set.
        /// </summary>
        /// <param name="oldCommand">The old command to unhook or null if no command is currently specified.</param>
        /// <param name="newCommand">The new command to hook up or null if no command is being assigned.</param>
        public void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            m_command_source_impl.HookUpCommand(oldCommand, newCommand);
        }

        /// <summary>
        /// Invoked when CanExecute has changed.
        /// </summary>
        public void CanExecuteChanged(bool can_execute)
        {
            // The box is disabled whenever the bound command cannot execute, which also blocks
            // typing into it.
            IsEnabled = can_execute;
        }

        #endregion

        #region Private data

        /// <summary>
        /// Encapsulates the common command source implementation across all Pelvotor
        /// command sources.
        /// </summary>
        private readonly ICommandSourceImpl m_command_source_impl;

        #endregion
    }
}
