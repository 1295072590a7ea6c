using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Class to provide bidirectional command attachment from button presses, etc
    /// </summary>
    public static class ButtonEvents
    {
        #region IsPressed Command Attached Property

        /// <summary>
        /// Gets the attached Command property
        /// </summary>
        /// <param name="obj">The object to retrieve the command from</param>
        /// <returns>The command to execute when button state changes</returns>
        public static ICommand GetIsPressedCommand(Button obj)
        {
            return (ICommand)obj.GetValue(IsPressedCommandProperty);
        }

        /// <summary>
        /// Sets the attached Command property
        /// </summary>
        public static void SetIsPressedCommand(Button obj, ICommand value)
        {
            obj.SetValue(IsPressedCommandProperty, value);
        }

        /// <summary>
        /// Event handler for attached Command property being changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing the event data</param>
        private static void IsPressedCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Hook up PropertyChanged callback on the button control
            Button cmdBtn = sender as Button;
            // IsPressed is watched through a property descriptor because ButtonBase raises no
            // event when it changes.
            DependencyPropertyDescriptor cmdDescriptor = DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(Button));
            cmdDescriptor.RemoveValueChanged(cmdBtn, button_IsPressed);
            if (e.NewValue != null)
            {
                cmdDescriptor.AddValueChanged(cmdBtn, button_IsPressed);
            }
        }

        /// <summary>
        /// Event handler of property changes, the raise of the attached command
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">A <see cref="EventArgs"/> containing the event data</param>
        private static void button_IsPressed(object sender, EventArgs e)
        {
            Button cmdBtn = sender as Button;
            ICommand icmd = GetIsPressedCommand(cmdBtn);
            // IsPressed goes true on press and false on release, so one click runs the command
            // twice, first with true and then with false. It also changes when a held pointer
            // leaves and re-enters the button. The command is read at each change, so replacing it
            // needs no re-hook.
            if (icmd != null && CommandHelper.CanExecute(cmdBtn, icmd, cmdBtn.IsPressed, null))
            {
                CommandHelper.Execute(cmdBtn, icmd, cmdBtn.IsPressed, null);
            }
        }

        /// <summary>
        /// DependencyProperty for attached Command
        /// </summary>
        public static DependencyProperty IsPressedCommandProperty =
            DependencyProperty.RegisterAttached("IsPressedCommand", typeof(ICommand), typeof(ButtonEvents),
            new PropertyMetadata(IsPressedCommandChanged));

        #endregion IsPressed Command Attached Property
    }
}
