/*
 * Event arguments carrying a new NWOrientation value; the property is writable, so a handler can
 * replace the value after construction.
 */
namespace PelvoTor.Gui.Events
{
    using System;
    using PelvoTor.Gui.Interface;

    public class OrientationChangedArgs : EventArgs
    {
        private NWOrientation m_orientation;

        public OrientationChangedArgs(NWOrientation newOrientation)
        {
            Orientation = newOrientation;
        }

        public NWOrientation Orientation
        {
            get { return m_orientation; }
            set { m_orientation = value; }
        }
    }
}
