/*
 * Nesting lock counter: each AcquireLock adds one, each ReleaseLock removes one, and IsLocked is
 * true while the count is positive.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class Lockable
    {
            //++ counter for tracking how many locks we've acquired
            private int m_ignore_changes;

            public bool IsLocked()
            {
                // Zero or below reads as unlocked.
                return m_ignore_changes > 0;
            }

            public void AcquireLock()
            {
                ++m_ignore_changes;
            }

            public void ReleaseLock()
            {
                --m_ignore_changes;
            }
    }
}
