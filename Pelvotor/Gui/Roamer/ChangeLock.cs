/*
 * Scoped lock over a Lockable: construction increments its lock count and Dispose decrements it,
 * so a using block keeps it locked for that block's duration.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Roamer
{

    public class ChangeLock : IDisposable
    {
            private Lockable m_lockable;

            public bool IsLocked(Lockable lockable)
            {
                return lockable.IsLocked();
            }

            //++ constructor automatically aquires the lock
            public ChangeLock(Lockable lockable)
            {
                m_lockable = lockable;
                m_lockable.AcquireLock();
            }

            public void Dispose()
            {
                if (m_lockable != null)
                {
                    // Each Dispose call releases exactly one level of the count.
                    m_lockable.ReleaseLock();
                }
            }
    }
}
