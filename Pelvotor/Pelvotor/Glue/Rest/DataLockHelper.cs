/*
 * Acquires a data lock from an LcGrInterface when constructed and releases it on Dispose, so a
 * using block sets the span of the lock.
 */
using System;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    public class DataLockHelper : IDisposable
    {
        public DataLockHelper(LcGrInterface iface)
        {
            Interface = iface;
            Lock = iface.AcquireLock();
        }

        public LcGrDataLock Lock { get; private set; }

        public LcGrInterface Interface { get; private set; }

        public void Dispose()
        {
            // Nulling Interface below makes a repeated Dispose skip a second release.
            if (Interface != null)
            {
                Interface.ReleaseLock(Lock);
            }
            Lock = null;
            Interface = null;
        }
    }
}
