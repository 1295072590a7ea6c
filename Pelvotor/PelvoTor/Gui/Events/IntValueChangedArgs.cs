/*
 * Event arguments holding a new integer value, stored as a 64-bit long; the Handler delegate
 * receives that value alone.
 */
namespace PelvoTor.Gui.Events
{
    using System;

    public class IntValueChangedArgs : EventArgs
    {
        public delegate void Handler(long newValue);

        private long m_value;

        public IntValueChangedArgs(long newValue)
        {
            Value = newValue;
        }

        public long Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
