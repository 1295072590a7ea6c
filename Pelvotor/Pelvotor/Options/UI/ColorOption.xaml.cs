using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using WinCC = System.Windows.Forms.ColorDialog;
using WinDC = System.Windows.Forms.DialogResult;
using WinColor = System.Windows.Media.Color;
using Autodesk.Pelvotor.Gui.Generic;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// The view model backing the ColorOption control.
    /// </summary>
    internal class ColorOptionVM : Autodesk.Pelvotor.Gui.Common.VM.BaseVM
    {
        /// <summary>
        /// The lock stops BuildColor and UpdateColor from re-entering each other while one is
        /// writing.
        /// </summary>
        Autodesk.Pelvotor.Gui.Utilities.Lockable m_lock;

        OptionDataVM m_red;
        OptionDataVM m_green;
        OptionDataVM m_blue;

        /// <summary>
        /// Gets or sets the color value associated with this VM.
        /// </summary>
        /// <remarks>
        /// This value is bound to OptionDataVM values.
        /// </remarks>
        public WinColor Color
        {
            get { return m_color; }
            set {
                m_color = value;
                UpdateColor();
                OnPropertyChanged("Color");
                OnPropertyChanged("Brush");
            }
        }
        /// <summary>
        /// The color value backing this VM.
        /// </summary>
        WinColor m_color;

        /// <summary>
        /// A new brush is made on each read, so the bound view must be told through the Brush
        /// property change.
        /// </summary>
        public SolidColorBrush Brush { get { return new SolidColorBrush(m_color);  } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorOptionVM"/> class.
        /// The supplied option is expected to have children options which share the
        /// names of the exposed properties.
        /// </summary>
        /// <param name="base_option">The option which mirrors the options XML.</param>
        public ColorOptionVM(OptionsListVM base_option) : base("ColorOptionVM") {
            // The lock must exist before the handlers are attached and before BuildColor runs.
            m_lock = new Autodesk.Pelvotor.Gui.Utilities.Lockable();
            m_red   = base_option.Data.First(n => n.Name == "red") as OptionDataVM;
            m_green = base_option.Data.First(n => n.Name == "green") as OptionDataVM;
            m_blue  = base_option.Data.First(n => n.Name == "blue") as OptionDataVM;

            // Handlers stay attached to the channel options for the life of the options, keeping
            // this view model reachable from them.
            m_red.PropertyChanged += ValueChanged;
            m_green.PropertyChanged += ValueChanged;
            m_blue.PropertyChanged += ValueChanged;

            BuildColor();
        }

        private void ValueChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "Data") {
                BuildColor();
            } 
        }

        /// <summary>
        /// Constructs a Color value from the value OptionData objects exposed as
        /// properties on this VM.
        /// </summary>
        private void BuildColor() {
            // Returning while locked ignores the Data changes raised by UpdateColor's own writes.
            if (m_lock.IsLocked) return;
            using (m_lock.Lock()) {
                // Channels are held as doubles from 0 to 1; the byte cast truncates, so 0.5 gives
                // 127, and values outside that range wrap or are unspecified rather than clamp.
                Color = WinColor.FromRgb(
                     (byte)(((double)m_red.Data)   * 255),
                     (byte)(((double)m_green.Data) * 255),
                     (byte)(((double)m_blue.Data)  * 255));
            }
        }

        /// <summary>
        /// Sets the value options exposed as properties using the Color as the source.
        /// </summary>
        void UpdateColor() {
            // Returning while locked stops the Color set inside BuildColor from writing the same
            // values back to the options.
            if (m_lock.IsLocked) return;
            using (m_lock.Lock()) {
                // Dividing by 255.0 keeps the result a double; 128 stores about 0.502.
                m_red.Data   = Color.R / 255.0;
                m_green.Data = Color.G / 255.0;
                m_blue.Data  = Color.B / 255.0;
            }
        }
    }

    /// <summary>
    /// User control which displays a UI for the data in its associated VM.
    /// </summary>
    internal partial class ColorOption : UserControl 
    {
        /// <summary>
        /// The ColorOptionVM backing this control.
        /// </summary>
        public ColorOptionVM VM { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorOption"/> class.
        /// </summary>
        public ColorOption() {
            this.DataContextChanged += ColorOption_DataContextChanged;
            
            InitializeComponent();
        }

        private void ColorOption_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OptionsListVM option = this.DataContext as OptionsListVM;
            if (option != null)
            {
                VM = new ColorOptionVM(option);
            }
            else {
                VM = null;
            }
        }
        
        /// <summary>
        /// The button's DataContext is the ColorOptionVM supplied by the ContentControl, so the
        /// handler reads the VM from the sender rather than from this control.
        /// </summary>
        private void ColorDialog(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
                return;

            ColorOptionVM vm = element.DataContext as ColorOptionVM;
            if (vm == null)
                return;

            WinCC dlg = new WinCC();
            // Custom colours are loaded before the dialog opens and are saved only when the user
            // confirms with OK.
            CustomColorUtils.SetCustomColors(dlg);

            if (dlg.ShowDialog() == WinDC.OK)
            {
                System.Drawing.Color color = dlg.Color;
                // Alpha from the dialog is dropped; FromRgb always makes an opaque colour.
                vm.Color = WinColor.FromRgb(color.R, color.G, color.B);
                CustomColorUtils.SaveCustomColorSelections(dlg);
            }
        }
    }
}
