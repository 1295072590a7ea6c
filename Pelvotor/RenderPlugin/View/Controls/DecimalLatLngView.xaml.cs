/*
 * Declares a user control whose Latitude and Longitude are double dependency properties, both 0.0
 * by default, so its markup and callers can bind them. The code-behind does no range checking or
 * conversion.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.RenderPlugin.View.Controls
{
    /// <summary>
    /// Interaction logic for DecimalLatLngView.xaml
    /// </summary>
    public partial class DecimalLatLngView : UserControl
    {
        public DecimalLatLngView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings set this value through the property system directly, so the CLR wrapper below
        /// must stay a plain GetValue and SetValue pass-through.
        /// </summary>
        public static readonly DependencyProperty LatitudeProperty =
           DependencyProperty.Register("Latitude", typeof(double), typeof(DecimalLatLngView), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty LongitudeProperty =
           DependencyProperty.Register("Longitude", typeof(double), typeof(DecimalLatLngView), new UIPropertyMetadata(0.0));

        public double Latitude
        {
            get
            {
                return (double)GetValue(LatitudeProperty);
            }
            set
            {
                SetValue(LatitudeProperty, value);
            }
        }

        public double Longitude
        {
            get => (double)GetValue(LongitudeProperty);
            set => SetValue(LongitudeProperty, value);
        }
    }
}
