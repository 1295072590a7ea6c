/*
 * Backs a user control with bindable dependency properties for a numeric value, its bounds, a tick
 * step and left and right caption texts. Each CLR property only wraps GetValue and SetValue. The
 * code neither clamps Value to the bounds nor checks that MinValue stays below MaxValue, so
 * keeping them consistent is left to whoever sets them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.RenderPlugin.View.Controls
{
    /// <summary>
    /// Interaction logic for LabelRangeControl.xaml
    /// </summary>
    public partial class LabelRangeControl : UserControl
    {
        public LabelRangeControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty =
           DependencyProperty.Register("Value", typeof(double), typeof(LabelRangeControl), new UIPropertyMetadata(0.0));

        /// <summary>
        /// MaxValue and MinValue both default to 0.0, so until a caller sets them the range is a
        /// single point at zero rather than a usable span.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
           DependencyProperty.Register("MaxValue", typeof(double), typeof(LabelRangeControl), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MinValueProperty =
           DependencyProperty.Register("MinValue", typeof(double), typeof(LabelRangeControl), new UIPropertyMetadata(0.0));

        /// <summary>
        /// TickFrequency here is an int defaulting to 1, unlike the double in RangeControl, so a
        /// step such as 0.5 cannot be set.
        /// </summary>
        public static readonly DependencyProperty TickFrequencyProperty =
           DependencyProperty.Register("TickFrequency", typeof(int), typeof(LabelRangeControl), new UIPropertyMetadata(1));

        /// <summary>
        /// LeftText and RightText start with fixed placeholder strings, shown until a binding or
        /// caller replaces them.
        /// </summary>
        public static readonly DependencyProperty LeftTextProperty =
           DependencyProperty.Register("LeftText", typeof(string), typeof(LabelRangeControl), new UIPropertyMetadata("Left"));

        public static readonly DependencyProperty RightTextProperty =
           DependencyProperty.Register("RightText", typeof(string), typeof(LabelRangeControl), new UIPropertyMetadata("Rignt"));

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public int TickFrequency
        {
            get => (int)GetValue(TickFrequencyProperty);
            set => SetValue(TickFrequencyProperty, value);
        }

        public string LeftText
        {
            get => (string)GetValue(LeftTextProperty);
            set => SetValue(LeftTextProperty, value);
        }

        public string RightText
        {
            get => (string)GetValue(RightTextProperty);
            set => SetValue(RightTextProperty, value);
        }
    }
}
