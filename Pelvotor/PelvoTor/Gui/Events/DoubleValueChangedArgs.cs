/*
 * Event arguments holding a new double value; the nested Handler delegate takes the value alone,
 * without sender or argument object.
 */
namespace PelvoTor.Gui.Events
{
    using System;

    public class DoubleValueChangedArgs : EventArgs
    {
        public delegate void Handler(double newValue);

        private double m_value;

        public DoubleValueChangedArgs(double newValue)
        {
            Value = newValue;
        }

        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
