/*
 * Gives a WPF user control a bindable Color named Value, white by default, which a click changes
 * through a Windows Forms color dialog. The handler hands the current colour and the saved custom
 * colours to the dialog. On OK it converts the pick back to a WPF colour and saves the dialog's
 * custom colours again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Pelvotor.Gui.Generic;
using WinForms = System.Windows.Forms;

namespace Autodesk.Pelvotor.RenderPlugin.View.Controls
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        public ColorPicker()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Color), typeof(ColorPicker), new UIPropertyMetadata(Colors.White));

        private void OnColorClicked(object sender, RoutedEventArgs e)
        {
            // Functional Area: Color selection dialog
            // Presents a WinForms color dialog, updates the picker value, and persists custom colours.
            WinForms.ColorDialog dialog = new WinForms.ColorDialog();
            // Only R, G and B are passed, so the dialog opens on an opaque colour whatever alpha
            // Value holds.
            dialog.Color = System.Drawing.Color.FromArgb(Value.R, Value.G, Value.B);
            CustomColorUtils.SetCustomColors(dialog);
            if (dialog.ShowDialog() == WinForms.DialogResult.OK)
            {
                System.Drawing.Color clr = dialog.Color;
                // Color.FromRgb sets alpha to 255, so any alpha the previous Value had is lost
                // once the user picks OK.
                Value = Color.FromRgb(clr.R, clr.G, clr.B);
                CustomColorUtils.SaveCustomColorSelections(dialog);
            }
        }

        public Color Value
        {
            get
            {
                return (Color)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }
    }
}
