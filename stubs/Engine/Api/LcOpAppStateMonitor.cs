// Engine stand-in: the engine's application state monitor (Autodesk.Pelvotor.Api.Interop.LcOpAppStateMonitor),
// the base that 019's ApplicationStateMonitor derives from and registers itself in as the
// implementation that says whether the application is safe to reach. Called members only.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpAppStateMonitor : IDisposable
    {
        // The implementation the engine asks; the stand-in engine runs no process that asks it.
        private static LcOpAppStateMonitor s_impl;

        public static void SetImpl(LcOpAppStateMonitor impl)
        {
            s_impl = impl;
        }

        public virtual void StartUnsafeProcessImpl()
        {
        }

        public virtual void EndUnsafeProcessImpl()
        {
        }

        public virtual bool IsSafeImpl()
        {
            return true;
        }

        ~LcOpAppStateMonitor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
