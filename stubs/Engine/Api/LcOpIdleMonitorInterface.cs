// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpIdleMonitorInterface, the engine's idle monitor,
// which a GUI implements (SetImpl) to hear when an action is done and when the engine is busy. The
// stand-in keeps the implementation and tells it what it is told (ActionDone, StartBusy, EndBusy).
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public abstract class LcOpIdleMonitorInterface : IDisposable
    {
        private static LcOpIdleMonitorInterface s_impl;

        protected LcOpIdleMonitorInterface()
        {
        }

        /// <summary>The implementation the engine tells; null when none is set.</summary>
        public static LcOpIdleMonitorInterface GetImpl()
        {
            return s_impl;
        }

        public static void SetImpl(LcOpIdleMonitorInterface impl)
        {
            s_impl = impl;
        }

        public virtual void ActionDoneImpl()
        {
        }

        public virtual void StartBusyImpl()
        {
        }

        public virtual void EndBusyImpl()
        {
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
