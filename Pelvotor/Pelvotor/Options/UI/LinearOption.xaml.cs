using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api;
using CV = System.Convert;

namespace Pelvotor.Options.UI
{
    /// <summary>
    /// Interaction logic for LinearOption.xaml
    /// </summary>
    internal partial class LinearOption : UserControl
    {
        /// <summary>
        /// The OptionDataVM backing this option.
        /// </summary>
        OptionDataVM m_base_option;

        /// <summary>
        /// Gets the LinearUnitVm backing this control.
        /// </summary>
        public LinearUnitVm VM { get; private set; }

        /// <summary>
        /// A dependency property which is used to store the
        /// number of the dimensions to show for the linear values.
        /// </summary>
        public static readonly DependencyProperty DimensionsProperty =
            DependencyProperty.Register("Dimensions", typeof(int), typeof(LinearOption),
            new FrameworkPropertyMetadata(1),
            new ValidateValueCallback(DimensionsPropertyValidate));

        /// <summary>
        /// Gets or sets the number of dimensions shown for the linear value.
        /// </summary>
        public int Dimensions {
            get {
                return  (int)GetValue(DimensionsProperty);
            }
            set {
                SetValue(DimensionsProperty, value);
            }
        }

        /// <summary>
        /// Influences whether the Dimensions dependency property
        /// should accept a value.
        /// </summary>
        static bool DimensionsPropertyValidate(object value) {
            // Only 1 to 3 dimensions are accepted; any other value makes SetValue throw.
            int dim = (int)value;
            return ((1 <= dim) && (dim <= 3));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearOption"/> class.
        /// </summary>
        public LinearOption() {
            this.DataContextChanged += OnDataContextChanged;

            InitializeComponent();
        }

        /// <summary>
        /// Dimensions is read when the view model is built, so a later change to Dimensions does
        /// not reach the existing VM.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            m_base_option = this.DataContext as OptionDataVM;
            if (m_base_option != null) {
                VM = new LinearUnitVm(null, true, Dimensions);
                // The option stores metres; the unit VM converts for display from this source
                // unit.
                VM.SourceUnits = Units.Meters;
                VM.Value = CV.ToDouble(m_base_option.Data);
                VM.PropertyChanged += PropertyChanged;
            } else {
                VM = null;
            }
        }

        /// <summary>
        /// Every property change on the unit VM writes its Value back into the option data in
        /// metres.
        /// </summary>
        private void PropertyChanged(object sender, PropertyChangedEventArgs e) {
            m_base_option.Data = VM.Value;
        }
    }
}
