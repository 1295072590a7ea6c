/*
 * Holds the state common to dock windows and dock groups: ID, docked and floating position and
 * size, and the closed and auto-hide flags. It is a plain property bag. XmlSerializer writes
 * LayoutId as the ID attribute and the other public read-write properties as child elements.
 */
using System.Drawing;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Dock
{
    public abstract class NWDockWndBaseLayout : IDockWindowLayout
    {
        public NWDockWndBaseLayout()
        {
        }

        [XmlAttribute("ID")]
        public string LayoutId
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public Point Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        public Point FloatingLocation
        {
            get { return m_floating_location; }
            set { m_floating_location = value; }
        }

        public Size FloatingSize
        {
            get { return m_floating_size; }
            set { m_floating_size = value; }
        }

        public bool Closed
        {
            get { return m_closed; }
            set { m_closed = value; }
        }

        public DockPosition DockPosition
        {
            get { return m_dock_pos; }
            set { m_dock_pos = value; }
        }

        public bool AutoHide
        {
            get { return m_autohide; }
            set { m_autohide = value; }
        }

        private string m_id;
        private Size m_size;
        private Point m_location;
        private bool m_closed;
        private DockPosition m_dock_pos;
        private bool m_autohide;

        #region Floating Data
        /// <summary>
        /// Floating position and size start empty, the same value the document reader treats as
        /// absent when it reads these elements.
        /// </summary>
        Point m_floating_location = Point.Empty;
        Size m_floating_size = Size.Empty;
        #endregion
    }
}
