using System;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Generic class responsible for locking mechanism management.
    /// </summary>
    public class Lockable
    {
        /// <summary>
        /// Counts outstanding acquisitions so nested locks work; changes stay blocked until every
        /// acquire has a matching release.
        /// </summary>
        private int m_ignore_changes = 0;

        /// <summary>
        /// The flag of lock status.
        /// </summary>
        public bool IsLocked => m_ignore_changes > 0;

        /// <summary>
        /// Forces programmatically to block the event flow.
        /// Upgrade the global flag for locking the events in current block.
        /// </summary>
        public virtual void AcquireLock()
        {
            m_ignore_changes++;
        }

        /// <summary>
        /// Forces programmatically to remove lock from blocking methods.
        /// Downgrade the global flag for events handling in current detail block.
        /// </summary>
        public virtual void ReleaseLock()
        {
            // Extra releases are ignored so the count never goes below zero and a later acquire
            // still locks.
            if (m_ignore_changes > 0)
            {
                m_ignore_changes--;
            }
        }

        /// <summary>
        /// Creates a lock for checking and controling dependencies in the global status changing flow.
        /// </summary>
        /// <returns>Object with locking handling</returns>
        public IDisposable Lock()
        {
            return new ChangeLock(this);
        }

        /// <summary>
        /// Helper class for using in a using-block and controlling on a dependent events.
        /// Responsible for changing lock status.
        /// </summary>
        private class ChangeLock : IDisposable
        {
            private Lockable m_parent = null;

            public ChangeLock(Lockable parent)
            {
                // The parent is stored before acquiring so Dispose releases the same instance that
                // was locked.
                m_parent = parent;
                parent.AcquireLock();
            }

            public void Dispose()
            {
                m_parent.ReleaseLock();
                // Clearing the parent makes a second Dispose throw instead of silently releasing
                // another holder's lock.
                m_parent = null;
            }
        }

    }
}
