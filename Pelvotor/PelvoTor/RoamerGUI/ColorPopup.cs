/*
 * Shows a color-picker popup at a screen point and reports the chosen color through a ColorSet
 * callback. Popup builds the picker and wires its events to the static handlers, with the caller's
 * callback captured in closures. It then hands the picker to ManipPopup.PopupI along with the
 * close callback. Picking a palette color calls the callback and then ManipPopup.button_LoseFocus,
 * while the more-colors button opens a full color dialog instead.
 */
using System;
using Janus.Windows.EditControls;
using PelvoTor.Gui;
using PelvoTor.Gui.WinformsWrappers;
using System.Windows.Forms;
using System.Drawing;
using PelvoTor.Gui.ToolkitWrappers;

namespace PelvoTor.RoamerGUI
{
   public class ColorPopup : ManipPopup
   {
      public delegate void ColorSet(Color col);
      public static void Popup(Point pos, Color? initColor, ColorSet callback, ManipPopup.PopupClose closeCallback)
      {
         UIColorPicker button = new UIColorPicker();
         // Without an initial color the automatic button is hidden. With one, the button shows
         // that color, and clicking it only calls button_LoseFocus, not the callback.
         if (initColor.HasValue)
         {
            button.AutomaticButtonClick += delegate(object e, EventArgs m) { ManipPopup.button_LoseFocus(); };
            button.AutomaticColor = initColor.Value;
         }
         else
         {
            button.ShowAutomaticButton = false;
         }
         button.MoreColorsButtonClick += delegate(object e, EventArgs m) { button_MoreColorsButtonClick(initColor, callback); };
         button.SelectedColorChanged += delegate(object e, EventArgs m) { button_SelectedColorChanged(callback, button); };
         button.MoreColorsButtonText = NWString.GetResString("GenericGUI_MoreColors");
         ManipPopup.PopupI(pos, closeCallback, button);
      }

      private static void button_MoreColorsButtonClick(Color? initColor, ColorSet callback)
      {
         ColorDialog clr = new ColorDialog();
         clr.FullOpen = true;
         if (initColor.HasValue)
         {
            clr.Color = initColor.Value;
         }
         // The callback runs only when the dialog is confirmed with OK, so cancelling leaves the
         // caller's color unchanged.
         if (clr.ShowDialog(NWForm.ApplicationMainWnd) == DialogResult.OK)
         {
            callback(clr.Color);
         }
      }

      private static void button_SelectedColorChanged(ColorSet callback, UIColorPicker button)
      {
         callback(button.SelectedColor);
         ManipPopup.button_LoseFocus();
      }

   }
}
