/*
 * Lets an ICommand be attached to any UIElement as the handler for the RoutedCommands.ItemChecked
 * and RoutedCommands.DoubleClicked routed commands. Setting an attached property adds a shared
 * static CommandBinding to the element, and clearing it removes that binding. When the routed
 * command reaches the element, the binding's handlers read the attached command back from the
 * sender and run it or query it through CommandHelper, using the routed parameter and source.
 * Changes to a command's CanExecute are passed on to CommandManager.InvalidateRequerySuggested so
 * that WPF queries CanExecute again.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Behaviour attached properties for the RoutedCommands.ItemChecked and RoutedCommands.DoubleClicked RoutedCommands.
    /// </summary>
    public static class RoutedCommandHandler
    {
        #region ItemChecked

        public static readonly DependencyProperty ItemCheckedProperty =
            DependencyProperty.RegisterAttached("ItemChecked", typeof(ICommand),
                typeof(RoutedCommandHandler),
                new PropertyMetadata(OnItemCheckedChanged));

        /// <summary>
        /// One cached delegate is shared by all elements, so subscribing and unsubscribing always
        /// go through the same handler instance.
        /// </summary>
        private static EventHandler ItemCheckedCanExecuteChangedHandler =
            ItemCheckedCanExecuteChanged;

        /// <summary>
        /// Created in the static constructor; this one binding instance is added to, and removed
        /// from, every element that gets the property.
        /// </summary>
        private static CommandBinding ItemClickedCommandBinding { get; set; }

        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static ICommand GetItemChecked(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ItemCheckedProperty);
        }

        public static void SetItemChecked(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ItemCheckedProperty, value);
        }

        private static void OnItemCheckedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)obj;

            // Going from null to a command adds the binding once. Going from one command to
            // another only subscribes the new command, because the binding is already in place.
            if (e.NewValue != null)
            {
                ((ICommand)e.NewValue).CanExecuteChanged += ItemCheckedCanExecuteChangedHandler;
                if (e.OldValue == null)
                {
                    element.CommandBindings.Add(ItemClickedCommandBinding);
                }
            }

            // The binding is removed only when the property is cleared to null, which means the
            // routed command stops being handled by this element.
            if (e.OldValue != null && e.NewValue == null)
            {
                element.CommandBindings.Remove(ItemClickedCommandBinding);
                ((ICommand)e.OldValue).CanExecuteChanged -= ItemCheckedCanExecuteChangedHandler;
            }
        }

        private static void ItemCheckedCanExecuteChanged(object sender, EventArgs e)
        {
            // Asks WPF to re-evaluate CanExecute for all routed commands, which calls
            // ItemCheckedCanExecute again for elements holding this binding.
            CommandManager.InvalidateRequerySuggested();
        }

        private static void ItemCheckedExecute(object sender, ExecutedRoutedEventArgs args)
        {
            DependencyObject element = (DependencyObject)sender;
            // The command comes from the element that owns the binding (sender), not from the
            // routed source; the parameter is the one given to the routed command.
            CommandHelper.Execute(sender as IInputElement, GetItemChecked(element), args.Parameter,
                args.Source as IInputElement);
        }

        private static void ItemCheckedCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            DependencyObject element = (DependencyObject)sender;
            // Whatever CommandHelper decides for the attached command becomes the routed command's
            // CanExecute on this element.
            args.CanExecute = CommandHelper.CanExecute(sender as IInputElement, GetItemChecked(element),
                args.Parameter, args.Source as IInputElement);
        }

        #endregion

        #region DoubleClicked

        private static CommandBinding DoubleClickedCommandBinding { get; set; }

        public static readonly DependencyProperty DoubleClickedProperty =
            DependencyProperty.RegisterAttached("DoubleClicked", typeof(ICommand),
                typeof(RoutedCommandHandler),
                new PropertyMetadata(OnDoubleClickedChanged));

        private static EventHandler DoubleClickedCanExecuteChangedHandler =
            DoubleClickedCanExecuteChanged;

        /// <summary>
        /// Gets the command to call when an item is double clicked, corresponding to <see cref="Autodesk.Pelvotor.Gui.Common.View.RoutedCommands.DoubleClicked"/>.
        /// </summary>
        /// <param name="obj">The dependency object that the ICommand is bound to.</param>
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static ICommand GetDoubleClicked(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(DoubleClickedProperty);
        }

        /// <summary>
        /// Sets the command to call when an item is double clicked, corresponding to <see cref="Autodesk.Pelvotor.Gui.Common.View.RoutedCommands.DoubleClicked"/>.
        /// </summary>
        /// <param name="obj">The dependency object that the ICommand is bound to.</param>
        /// <param name="value">The command.</param>
        public static void SetDoubleClicked(DependencyObject obj, ICommand value)
        {
            obj.SetValue(DoubleClickedProperty, value);
        }

        private static void OnDoubleClickedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)obj;

            // Follows the same add, swap and clear rules as OnItemCheckedChanged, using the
            // DoubleClicked binding and handler.
            if (e.NewValue != null)
            {
                ((ICommand)e.NewValue).CanExecuteChanged += DoubleClickedCanExecuteChangedHandler;
                if (e.OldValue == null)
                {
                    element.CommandBindings.Add(DoubleClickedCommandBinding);
                }
            }

            if (e.OldValue != null && e.NewValue == null)
            {
                element.CommandBindings.Remove(DoubleClickedCommandBinding);
                ((ICommand)e.OldValue).CanExecuteChanged -= DoubleClickedCanExecuteChangedHandler;
            }
        }

        private static void DoubleClickedCanExecuteChanged(object sender, EventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private static void DoubleClickedExecute(object sender, ExecutedRoutedEventArgs args)
        {
            DependencyObject element = (DependencyObject)sender;
            // Runs the command attached to the handling element with the routed parameter. The
            // element that raised the command becomes the command target.
            CommandHelper.Execute(sender as IInputElement, GetDoubleClicked(element), args.Parameter,
                args.Source as IInputElement);
        }

        private static void DoubleClickedCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            DependencyObject element = (DependencyObject)sender;
            args.CanExecute = CommandHelper.CanExecute(sender as IInputElement, GetDoubleClicked(element),
                args.Parameter, args.Source as IInputElement);
        }

        #endregion

        static RoutedCommandHandler()
        {
            // By the time either property-changed callback can run, this has already executed, so
            // the bindings that the callbacks add are never null.
            ItemClickedCommandBinding = new CommandBinding(RoutedCommands.ItemChecked, ItemCheckedExecute,
                ItemCheckedCanExecute);
            DoubleClickedCommandBinding = new CommandBinding(RoutedCommands.DoubleClicked, DoubleClickedExecute,
                DoubleClickedCanExecute);
        }
    }
}
