using System;

namespace Pelvotor.Glue.Rest
{
    /// <summary>
    /// Helper structure for managing task lock/unlock
    /// </summary>
    public class TaskLockHelper : IDisposable
    {
        /// <summary>
        /// Task lock is acquired in the constructor
        /// </summary>
        public TaskLockHelper()
        {
            // Every task property takes this lock, so each TaskLockHelper must be disposed to
            // release it.
            TaskManager.Instance.AcquireTaskLock();
        }
        ///<summary>
        /// Task unlock is performed in Dispose
        ///</summary>
        public void Dispose()
        {
            TaskManager.Instance.ReleaseTaskLock();
        }
    }
}
