using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Windows;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Class to provide bidirectional toggle attachment for buttons, etc
    /// </summary>
    public static class Toggle
    {
        #region Command Id Attached Property

        /// <summary>
        /// Gets the attached Command Id property
        /// </summary>
        /// <param name="obj">The object to retrieve the Command Id from</param>
        /// <returns>The id of the command</returns>
        [AttachedPropertyBrowsableForType(typeof(ToggleButton))]
        public static string GetCommandId(DependencyObject obj)
        {
            return (string)obj.GetValue(CommandIdProperty);
        }

        /// <summary>
        /// Sets the attached Command Id property
        /// </summary>
        public static void SetCommandId(DependencyObject obj, string value)
        {
            obj.SetValue(CommandIdProperty, value);
        }

        /// <summary>
        /// Event handler for attached Command Id property being changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing the event data</param>
        private static void CommandIdChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            string cmdId = GetCommandId(sender);
            ToggleButton cmdBtn = sender as ToggleButton;
            DependencyPropertyDescriptor cmdDescriptor = DependencyPropertyDescriptor.FromProperty(ButtonBase.CommandProperty, typeof(ToggleButton));

            // Buttons and menu items share this overload, which takes a FrameworkElement and the
            // descriptor and property to use.
            CommandIdChanged(cmdId, cmdBtn, cmdDescriptor, ToggleButton.IsCheckedProperty);
        }

        /// <summary>
        /// Event handler for attached Command Id property being changed
        /// </summary>
        /// <param name="cmdId">The id of the command handled by the toggle</param>
        /// <param name="target">The target UI element we will manipulate</param>
        /// <param name="cmdDescriptor">The dependency property descriptor identifying the command to attach to the target</param>
        /// <param name="toggleProperty">The toggle property we will manipulate</param>
        internal static void CommandIdChanged(string cmdId, FrameworkElement target, DependencyPropertyDescriptor cmdDescriptor, DependencyProperty toggleProperty)
        {
            // An id with no registered toggle command takes the else branch, which clears the
            // command.
            LogicalToggleCommandVM toggleCmd = LogicalCommandVMManager.GetToggleCommand(cmdId);
            if (toggleCmd != null)
            {
                // The element's checked state follows ToggledOn; changes made on the element are
                // not written back to the view model.
                Binding toggleBind = new Binding("ToggledOn");
                toggleBind.Source = toggleCmd;
                toggleBind.Mode = BindingMode.OneWay;

                target.SetBinding(toggleProperty, toggleBind);
                // Set through the descriptor so the same code serves ButtonBase.Command and
                // MenuItem.Command.
                cmdDescriptor.SetValue(target, toggleCmd.Command);

                // A RibbonToolTip resource keyed by the command's ToolTipId takes precedence over
                // the plain Tooltip text. A missing key gives null and falls to the else branch.
                RibbonToolTip rtt = Application.Current.Resources[toggleCmd.ToolTipId] as RibbonToolTip;
                if (rtt != null)
                {
                    // A shortcut already set on the resource is kept. Otherwise the command's
                    // shortcut, possibly null, is written onto the resource object itself, so
                    // later users of that resource see it too.
                    if (string.IsNullOrEmpty(rtt.Shortcut))
                    {
                        rtt.Shortcut = toggleCmd.Shortcut?.ToString();
                    }
                    target.ToolTip = rtt;
                }
                else
                {
                    target.ToolTip = toggleCmd.Tooltip;
                }
            }
            else
            {
                // Clearing the command stops the element from running a command attached under an
                // earlier id.
                cmdDescriptor.SetValue(target, null);
            }
        }

        /// <summary>
        /// DependencyProperty for attached Command Id
        /// </summary>
        public static DependencyProperty CommandIdProperty =
            DependencyProperty.RegisterAttached("CommandId", typeof(string), typeof(ToggleButton),
            new PropertyMetadata(CommandIdChanged));

        #endregion Command Id Attached Property
    }
}
