using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Windows;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Class to provide bidirectional toggle attachment for menus
    /// </summary>
    public static class MenuToggle
    {
        #region Command Id Attached Property

        /// <summary>
        /// Gets the attached Command Id property
        /// </summary>
        /// <param name="obj">The object to retrieve the Command Id from</param>
        /// <returns>The id of the command</returns>
        [AttachedPropertyBrowsableForType(typeof(MenuItem))]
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
            // The id is read back from the element rather than from e.NewValue, and the shared
            // Toggle logic resolves it to a toggle command.
            string cmdId = GetCommandId(sender);
            MenuItem cmdBtn = sender as MenuItem;
            // Menus attach through MenuItem.Command and MenuItem.IsChecked, so the shared logic
            // sets those instead of the ToggleButton properties.
            DependencyPropertyDescriptor cmdDescriptor = DependencyPropertyDescriptor.FromProperty(MenuItem.CommandProperty, typeof(MenuItem));

            Toggle.CommandIdChanged(cmdId, cmdBtn, cmdDescriptor, MenuItem.IsCheckedProperty);
        }

        /// <summary>
        /// DependencyProperty for attached Command Id
        /// </summary>
        public static DependencyProperty CommandIdProperty =
            DependencyProperty.RegisterAttached("CommandId", typeof(string), typeof(MenuItem),
            new PropertyMetadata(CommandIdChanged));

        #endregion Command Id Attached Property
    }
}
