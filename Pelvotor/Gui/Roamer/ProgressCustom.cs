// The program's own missing class ProgressCustom (no file held it), written from its caller (the main
// window's status bar): a progress indicator on a see-through background (the status bar's colour),
// whose state icons come from the status bar's image strip (none when the strip is missing); the
// engine reports the progress it shows.
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class ProgressCustom : Control
    {
        private readonly NWImageList m_images;

        public ProgressCustom(NWImageList images)
        {
            m_images = images;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>The icons the indicator shows its state with; null when there are none.</summary>
        public NWImageList Images
        {
            get { return m_images; }
        }

        /// <summary>The width of an indicator in the status bar.</summary>
        public static int BarFactor()
        {
            return 100;
        }
    }
}
