/*
 * Edits the window size settings held by WindowSizeData: a mode, an explicit width and height, an
 * aspect width and height, and the current view size. The constructor copies all of these from a
 * fresh WindowSizeData, and Apply writes the editable ones back through a new instance; the view
 * size is read-only and not written back. Width and Height expose whichever pair the current mode
 * shows, so one input pair serves several modes.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class WindowSizeDialogVM : BaseVM
    {
        LocalisedEnum<WindowSizeMode> m_mode;

        public WindowSizeDialogVM()
            : base(nameof(WindowSizeDialogVM))
        {
            var data = new WindowSizeData();

            // Model the individual sizes separately so we can switch
            // between them without losing the others.

            ExplicitWidth = data.ExplicitWidth;
            ExplicitHeight = data.ExplicitHeight;

            AspectWidth = data.AspectWidth;
            AspectHeight = data.AspectHeight;

            ViewWidth = data.ViewWidth;
            ViewHeight = data.ViewHeight;

            Modes = LocalisedEnum<WindowSizeMode>.Create("RoamerUI");
            // The field is set directly, so no change notifications are raised during
            // construction.
            m_mode = Modes.Find((v) => v.Value == data.Mode);
        }

        public void Apply()
        {
            var data = new WindowSizeData() 
            { 
                ExplicitWidth = ExplicitWidth,
                ExplicitHeight = ExplicitHeight,

                AspectWidth = AspectWidth,
                AspectHeight = AspectHeight,

                Mode = Mode.Value
            };

            data.Apply();
        }

        /// <summary>
        /// In FillView mode no size is shown at all.
        /// </summary>
        public bool ShowSize => Mode.Value != WindowSizeMode.FillView;

        public bool Editable => Mode.Value != WindowSizeMode.AspectRatio;

        public int Width
        {
            // In AspectRatio mode the view size is shown read-only; otherwise the explicit size is
            // shown.
            get => 
                (Mode.Value == WindowSizeMode.AspectRatio) ? ViewWidth : ExplicitWidth;
            // Writes always go to ExplicitWidth, even in AspectRatio mode, where Editable is
            // false.
            set => 
                ExplicitWidth = value;
        }

        public int Height
        {
            get => 
                (Mode.Value == WindowSizeMode.AspectRatio) ? ViewHeight : ExplicitHeight;
            // As with Width, writes always go to ExplicitHeight.
            set => 
                ExplicitHeight = value;
        }

        public int ExplicitWidth { get; set; }
        public int ExplicitHeight { get; set; }

        public int AspectWidth { get; set; }
        public int AspectHeight { get; set; }

        public int ViewWidth { get; private set; }
        public int ViewHeight { get; private set; }

        public List<LocalisedEnum<WindowSizeMode>> Modes { get; set; }
        public LocalisedEnum<WindowSizeMode> Mode
        {
            get => m_mode;
            set
            {
                m_mode = value;
                OnPropertyChanged(nameof(Mode));
                // Editable, ShowSize, Width and Height all depend on the mode, so each is
                // re-announced when the mode changes.
                OnPropertyChanged(nameof(Editable));
                OnPropertyChanged(nameof(ShowSize));
                OnPropertyChanged(nameof(Width));
                OnPropertyChanged(nameof(Height));
            }
        }
    }
}
