/*
 * Backs a user control whose text box and slider, m_range_slider, share a double Value, with
 * MinValue, MaxValue, TickFrequency and a ValidateTrigger as bindable dependency properties.
 * Defaults give Value 0.0 inside a 0.0 to 100.0 range with a step of 1.0. The only behaviour in
 * code is the Return key handler, which commits a typed entry by moving focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.RenderPlugin.View.Controls
{
    /// <summary>
    /// Interaction logic for RangeControl.xaml
    /// </summary>
    public partial class RangeControl : UserControl
    {
        public RangeControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(RangeControl), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double), typeof(RangeControl), new UIPropertyMetadata(0.0));

        /// <summary>
        /// With MinValue 0.0 and MaxValue 100.0 by default, a new control has a usable range before
        /// any setup. Nothing here keeps MinValue below MaxValue.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double), typeof(RangeControl), new UIPropertyMetadata(100.0));

        public static readonly DependencyProperty TickFrequencyProperty =
           DependencyProperty.Register("TickFrequency", typeof(double), typeof(RangeControl), new UIPropertyMetadata(1.0));

        /// <summary>
        /// Typed by the enum of the same name and defaulting to its PropertyChanged member; this
        /// class only stores the value.
        /// </summary>
        public static readonly DependencyProperty ValidateTriggerProperty =
            DependencyProperty.Register("ValidateTrigger", typeof(ValidateTrigger), typeof(RangeControl), new UIPropertyMetadata(ValidateTrigger.PropertyChanged));

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double TickFrequency
        {
            get => (double)GetValue(TickFrequencyProperty);
            set => SetValue(TickFrequencyProperty, value);
        }

        public ValidateTrigger ValidateTrigger
        {
            get => (ValidateTrigger)GetValue(ValidateTriggerProperty);
            set => SetValue(ValidateTriggerProperty, value);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Functional Area: Keyboard commit
            // Commits the latest entry by focusing the slider when Enter is pressed in the text box.
            if (e.Key == Key.Return)
            {
                // Moving focus to the slider takes it from the text box, so a binding that updates
                // on lost focus pushes the typed text to Value. The event is never marked handled.
                m_range_slider.Focus();
            }
        }
    }
}
