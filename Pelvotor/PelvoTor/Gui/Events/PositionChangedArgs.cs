/*
 * Event arguments carrying a new DockPosition, set by the constructor and readable or replaceable
 * through the Position property.
 */
namespace PelvoTor.Gui.Events
{
    using System;
    using PelvoTor.Gui.Interface;

    public class PositionChangedArgs : EventArgs
    {
        private DockPosition m_position;

        public PositionChangedArgs(DockPosition newPosition)
        {
            Position = newPosition;
        }

        public DockPosition Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

    }
}
