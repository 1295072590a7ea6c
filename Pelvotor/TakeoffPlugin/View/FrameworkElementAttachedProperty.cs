/*
 * Runs an ICommand when a FrameworkElement loads. Setting a command subscribes the element to
 * Loaded and clearing it unsubscribes. At load time the handler reads the command back from the
 * element and calls Execute(null) only if CanExecute(null) returns true.
 */
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public class FrameworkElementAttachedProperty
    {
        #region OnLoadedCommand
        public static readonly DependencyProperty OnLoadedCommandProperty =
            DependencyProperty.RegisterAttached("OnLoadedCommand", typeof(ICommand), typeof(FrameworkElementAttachedProperty), new PropertyMetadata(OnOnLoadedCommandPropertyChanged));

        /// <summary>
        /// Subscribes only on a change from null to a command, and unsubscribes only on a change
        /// from a command to null. Replacing one command with another keeps the one existing
        /// subscription, and the handler uses whichever command is stored when Loaded fires.
        /// </summary>
        private static void OnOnLoadedCommandPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement control = (FrameworkElement)sender;
            //attach event handler
            if (args.NewValue != null && args.OldValue == null)
            {
                control.Loaded += OnFrameElementLoaded;
            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                control.Loaded -= OnFrameElementLoaded;
            }
        }

        private static void OnFrameElementLoaded(object sender, RoutedEventArgs args)
        {
            ICommand command = GetOnLoadedCommand(sender as DependencyObject);
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        public static ICommand GetOnLoadedCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(OnLoadedCommandProperty);
        }

        public static void SetOnLoadedCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(OnLoadedCommandProperty, value);
        }
        #endregion

    }
}
