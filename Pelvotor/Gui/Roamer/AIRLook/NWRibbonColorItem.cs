/*
 * Gallery swatch that stores a System.Drawing.Color and keeps a matching WPF SolidColorBrush,
 * rebuilt whenever the color changes.
 */
using Autodesk.Windows;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{

    /// <summary>
    /// NWRibbonColorItem will be used with ribboncolorGallery and store more data
    /// </summary>
    public class NWRibbonColorItem : RibbonItem
    {
        #region Public Properties.

        public System.Windows.Media.Brush Brush
        {
            get
            {
                return m_brush;
            }
        }
        public System.Drawing.Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                // Setting an equal color does nothing. The field starts at the default color,
                // which equals Color.Empty, so assigning Empty first leaves Brush null and raises
                // no notification.
                if (m_color == value)
                {
                    return;
                }

                m_color = value;

                m_brush = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(m_color.A, m_color.R, m_color.G, m_color.B));

                // Only Color is announced; no separate change notice is raised for Brush.
                NotifyPropertyChanged("Color");
            }
        }
        #endregion

        #region Members.

        private System.Windows.Media.Brush m_brush;

        private System.Drawing.Color m_color;

        #endregion
    }
}
