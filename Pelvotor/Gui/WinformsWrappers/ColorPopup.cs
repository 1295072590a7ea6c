/*
 * Shows a colour picker at a screen position and reports the chosen colour through a callback:
 * Popup wires a Syncfusion colour button's selection and close-up events, hosts it through PopupI,
 * then clicks it to open the picker.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    public class ColorPopup : ManipPopup
    {
        public delegate void ColorSet(Color col);

        public static void Popup(Point pos, Color initColor, ColorSet callback, ManipPopup.PopupClose closeCallback)
        {
            var colBtn = new ColorButtonBase();
            colBtn.SelectedColor = initColor;
            // The lambda captures the callback and button so the handler can read the selected
            // colour.
            colBtn.ColorSelected += (object d, EventArgs e) => button_SelectedColorChanged(callback, colBtn);

            var ctrTest = colBtn.ColorUI.Parent as PopupControlContainer;
            ctrTest.CloseUp += (object d, PopupClosedEventArgs e) => ManipPopup.button_LoseFocus();

            PopupI(pos, closeCallback, colBtn, false);

            // Clicked only after PopupI has hosted the button.
            colBtn.PerformClick();
        }

        /// <summary>
        /// Passes the selected colour to the caller, then calls ManipPopup.button_LoseFocus, as the
        /// close-up handler also does.
        /// </summary>
        static void button_SelectedColorChanged(ColorSet callback, ColorButtonBase button)
        {
            callback(button.SelectedColor);
            ManipPopup.button_LoseFocus();
        }
    }
}
