using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Timeliner.View
{
    /// <summary>
    /// Provides a mechanism for executing a command if the value of a slider changes.
    /// </summary>
    public class SliderAttachedProperty
    {
        /// <summary>
        /// Identifies the ValueChangedCommand attached property.
        /// </summary>
        public static readonly DependencyProperty ValueChangedCommandProperty =
             DependencyProperty.RegisterAttached("ValueChangedCommand", typeof(ICommand), typeof(SliderAttachedProperty), new PropertyMetadata(OnValueChangedCommandChanged));

        /// <summary>
        /// Gets the value of the ValueChangedCommand attached property of the specified object.
        /// </summary>
        public static ICommand GetValueChangedCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ValueChangedCommandProperty);
        }

        /// <summary>
        /// Sets the value of the ValueChangedCommand attached property on the specified object.
        /// </summary>
        public static void SetValueChangedCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ValueChangedCommandProperty, value);
        }

        /// <summary>
        /// Called when the value of the ValueChangedCommand property changes.
        /// </summary>
        private static void OnValueChangedCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The cast throws InvalidCastException if the property is set on anything other than a
            // Slider, so this property is only meaningful on sliders.
            Slider slider = (Slider)sender;

            // Only null-to-non-null and non-null-to-null transitions touch the subscription;
            // swapping one command for another keeps the single handler, which reads the current
            // command on each change.
            if (args.NewValue == null && args.OldValue != null)
            {
                slider.ValueChanged -= OnSliderValueChanged;
            }
            if (args.NewValue != null && args.OldValue == null)
            {
                slider.ValueChanged += OnSliderValueChanged;
            }
        }

        /// <summary>
        /// Called when the value of the slider changes.
        /// </summary>
        private static void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            // The command is read at event time rather than captured at subscription, so a
            // replaced command takes effect immediately.
            ICommand command = GetValueChangedCommand((DependencyObject)sender);

            // The new slider value is passed to both CanExecute and Execute, so the command sees
            // the value as a boxed double.
            if (command != null && command.CanExecute(args.NewValue))
            {
                command.Execute(args.NewValue);
            }
        }
    }
}
