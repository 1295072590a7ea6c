/*
 * Supplies a XAML font size equal to the main window's font size plus a fixed delta, or 11 plus
 * the delta when there is no main window. For example, a delta of 2 with a 12-point main window
 * gives 14.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    [MarkupExtensionReturnType(typeof(RelativeFontSizeExtension))]
    public sealed class RelativeFontSizeExtension : MarkupExtension
    {
        private double m_size_delta;

        public RelativeFontSizeExtension(double size_delta)
        {
            m_size_delta = size_delta;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Evaluated once, when the XAML is loaded; later changes to the main window's FontSize
            // are not followed.
            Window mainWindow = Application.Current.MainWindow;
            if (mainWindow != null)
            {
                double fontSize = mainWindow.FontSize;
                return fontSize + m_size_delta;
            }
            return 11.0 + m_size_delta;
        }
    }
}
