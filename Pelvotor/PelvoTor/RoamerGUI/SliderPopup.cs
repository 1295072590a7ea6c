/*
 * Shows a horizontal trackbar popup and reports its position, as a fraction from 0 to 1, through a
 * SlideSet callback. When the mouse releases capture, it calls ManipPopup.button_LoseFocus.
 */
using System;
using PelvoTor.Gui;
using PelvoTor.Gui.WinformsWrappers;
using System.Windows.Forms;
using System.Drawing;

namespace PelvoTor.RoamerGUI
{
   public class SliderPopup:ManipPopup
   {
      public delegate void SlideSet(double val);

      public static void Popup(Point pos, double? initValue, SlideSet callback, ManipPopup.PopupClose closeCallback)
      {
         TrackBar slider = new TrackBar();
         slider.AutoSize = false;
         slider.Size = new Size(100, 18);
         slider.Maximum = 100;
         if (initValue.HasValue)
         {
            // initValue is read as a fraction of Maximum, with the default minimum of 0, so it is
            // expected to lie between 0 and 1: 0.37 becomes 37, and the int cast truncates, so
            // 0.999 becomes 99.
            slider.Value = (int)(initValue * slider.Maximum);
         }
         slider.TickStyle = TickStyle.None;
         slider.ValueChanged += delegate(object e, EventArgs m) { button_ValueChanged(callback, slider); };
         slider.MouseCaptureChanged += delegate(object e, EventArgs m) { slider_MouseCaptureChanged(slider, closeCallback); };
         ManipPopup.PopupI(pos, closeCallback, slider);
      }

      private static void slider_MouseCaptureChanged(TrackBar sender, PopupClose closeCallback)
      {
         // Capture drops when the user lets go of the slider after pressing or dragging it.
         if (sender.Capture == false)
         {
            ManipPopup.button_LoseFocus();
         }
      }

      private static void button_ValueChanged(SlideSet callback, TrackBar slider)
      {
         // Converts the position back to a fraction on every change, so 37 gives 0.37, and the
         // callback also receives the values in between while the user drags.
         double val = (double)slider.Value / (double)slider.Maximum;
         callback(val);
      }
   }
}
