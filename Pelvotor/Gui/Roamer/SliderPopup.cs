/*
 * Shows a small horizontal slider in a popup at a given point and reports each new position to a
 * callback as a fraction between 0 and 1. ManipPopup.PopupI presents the slider, and
 * button_LoseFocus is called when the slider loses mouse capture.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class SliderPopup : ManipPopup
    {
        public delegate void SlideSet(double val);

        public static void Popup(Point pos, double? initValue, SlideSet callback, PopupClose closeCallback)
        {
            TrackBar track = new TrackBar();
            track.AutoSize = false;
            track.Size = new System.Drawing.Size(100, 18);
            track.Maximum = 100;
            if (initValue.HasValue)
            {
                // initValue is a fraction of the 0 to 100 range: 0.375 gives 37.5, which truncates
                // to 37. Values outside 0 to 1 make the TrackBar Value setter throw.
                track.Value = (int)(initValue * track.Maximum);
            }
            track.TickStyle = TickStyle.None;
            track.ValueChanged += (a, b) => button_ValueChanged(callback, track);
            track.MouseCaptureChanged += (a, b) => slider_MouseCaptureChanged(track, closeCallback);
            PopupI(pos, closeCallback, track, true);
        }

        private static void slider_MouseCaptureChanged(TrackBar sender, PopupClose closeCallback)
        {
            // MouseCaptureChanged fires both when capture is gained and when it is lost; only the
            // loss, at the end of a drag, leads to button_LoseFocus.
            if (!sender.Capture)
            {
                button_LoseFocus();
            }
        }

        private static void button_ValueChanged(SlideSet callback, TrackBar slider)
        {
            // Maps the integer position back to a fraction, so 37 becomes 0.37.
            double val = (double)slider.Value / (double)slider.Maximum;
            callback(val);
        }
    }
}
