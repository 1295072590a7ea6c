/*
 * Runs an action once, after a WinForms timer interval, on the UI thread that raises the timer's
 * Tick. The first tick tears the timer down before invoking the action, so IsValid turns false and
 * a later Dispose does nothing.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    internal class DelayAction
    {
        private Timer m_timer;
        private Action m_action;
        public DelayAction(Action action, int millisenconds = 1)
        {
            m_action = action;
            m_timer = new Timer();
            m_timer.Tick += DelaySaveMarkup;
            m_timer.Interval = millisenconds;
            m_timer.Start();
        }
        public void Dispose()
        {
            if (m_timer != null)
            {
                m_timer.Tick -= DelaySaveMarkup;
                m_timer.Dispose();
                m_timer = null;
            }
        }
        public bool IsValid { get { return m_timer != null; } }
        public void AdjustTicketVelocity(double rate, int lowerBound, int upperBound)
        {
            if (m_timer != null)
            {
                // Divides the current interval by rate and clamps the result; for example, 100 ms
                // at rate 2 gives 50, and at rate 0.25 gives 400, which an upper bound of 200 cuts
                // to 200.
                int interval = (int)(m_timer.Interval / rate);
                if (interval < lowerBound) { interval = lowerBound; }
                else if (interval > upperBound) { interval = upperBound; }
                m_timer.Interval = interval;
            }
        }
        private void DelaySaveMarkup(object sender, EventArgs e)
        {
            if (m_timer != null)
            {
                // Tearing the timer down before the action runs keeps it from ticking again.
                m_timer.Tick -= DelaySaveMarkup;
                m_timer.Dispose();
                m_timer = null;
            }
            m_action.Invoke();
        }
    }
}
