using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
// ReSharper disable PossibleInvalidOperationException

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>Drop down toggle button</summary>
    public class DropDownMenuButton : ToggleButton
    {
        /// <summary>Menu to drop</summary>
        public ContextMenu DropDown { get => GetDropDown(this); set => SetDropDown(this, value); }

        /// <summary>Drop down property handler</summary>
        /// <param name="d">Drop down button</param>
        /// <param name="e">Drop down property</param>
        private static void DropDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a DropDownMenuButton can host the menu, so the property set on any other object
            // is ignored here.
            if (!((d as DropDownMenuButton) is {} repeat_item))
                return;

            // A null new value is ignored, so clearing the property leaves the previously assigned
            // menu configured.
            if (!(e.NewValue is ContextMenu context_menu))
                return;

            repeat_item.SetDropDownImpl(context_menu);
        }

        /// <summary>Get drop down attached property</summary>
        public static ContextMenu GetDropDown(DependencyObject obj) => (ContextMenu)obj.GetValue(DropDownProperty);

        /// <summary>Set drop down attached property</summary>
        public static void SetDropDown(DependencyObject obj, ContextMenu value) => obj.SetValue(DropDownProperty, value);

        /// <summary>Get has border attached property</summary>
        public static bool GetHasBorder(DependencyObject obj) => (bool)obj.GetValue(HasBorderProperty);

        /// <summary>Set has border attached property</summary>
        public static void SetHasBorder(DependencyObject obj, bool value) => obj.SetValue(HasBorderProperty, value);

        /// <summary>Static constructor</summary>
        static DropDownMenuButton()
        {
            DropDownProperty = DependencyProperty.Register(nameof(DropDown), typeof(ContextMenu), typeof(DropDownMenuButton), new PropertyMetadata(DropDownChanged));

            HasBorderProperty = DependencyProperty.Register("HasBorder", typeof(bool), typeof(DropDownMenuButton), new PropertyMetadata { DefaultValue = true });

            // Without this the control would pick up the ToggleButton style instead of its own
            // theme style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownMenuButton),
                new FrameworkPropertyMetadata(typeof(DropDownMenuButton)));
        }

        /// <inheritdoc/>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);

            // A click on the button while the menu is open first closes the menu, which unchecks
            // the button through Menu_Closed. The click then checks it again. The flag recorded on
            // mouse down turns that back into an uncheck, deferred at input priority, so the click
            // closes the menu instead of reopening it.
            if (m_menu_closing)
            {
                Dispatcher.BeginInvoke(
                    new Action(() => { IsChecked = false; }), 
                    DispatcherPriority.Input);
            }
            else
            {
                // The menu opens only while DropDown is assigned.
                if (DropDown != null)
                    DropDown.IsOpen = true;
            }

            // Reset so the flag only affects the click that recorded it.
            m_menu_closing = false;
        }

        /// <inheritdoc/>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            if (DropDown != null)
                DropDown.IsOpen = false;
        }

        /// <inheritdoc/>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Recorded in the preview phase, before the click toggles IsChecked, so OnChecked can
            // tell whether the menu was open when the click started.
            m_menu_closing = IsChecked.GetValueOrDefault();
        }

        /// <summary>Set drop down implementation for custom drop down properties</summary>
        /// <param name="menu">Menu to configure</param>
        private void SetDropDownImpl(ContextMenu menu)
        {
            menu.PlacementTarget = this;
            menu.Placement = PlacementMode.Bottom;

            // A context menu lives in its own popup and does not inherit the button's DataContext.
            // The binding forwards it, but only when the caller has not supplied a context or
            // binding of its own.
            if (menu.DataContext == null && !BindingOperations.IsDataBound(menu, DataContextProperty))
            {
                var binding = new Binding("PlacementTarget.DataContext") {RelativeSource = new RelativeSource(RelativeSourceMode.Self)};
                menu.SetBinding(DataContextProperty, binding);
            }

            // Closing the menu by any means, such as an item click or a click elsewhere, unchecks
            // the button.
            menu.Closed += Menu_Closed;
        }

        /// <summary>Handles the closing event for the drop down menu</summary>
        /// <param name="sender">Menu instigating the call</param>
        /// <param name="e">Arguments</param>
        private void Menu_Closed(object sender, RoutedEventArgs e) => IsChecked = false;

        /// <summary>Indicates whether this menu is being closed</summary>
        private bool m_menu_closing;

        /// <summary>Drop down property</summary>
        public static DependencyProperty DropDownProperty;
        /// <summary>Has border property</summary>
        public static DependencyProperty HasBorderProperty;
    }
}
