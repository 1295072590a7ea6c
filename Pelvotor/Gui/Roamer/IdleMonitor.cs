/*
 * Detects when the application has been idle for a full interval and then suspends the security
 * heartbeat. The heartbeat is resumed on the next completed action or when busy work begins. One
 * static instance is created by Initialize, reference-counted across Initialize and Terminate, and
 * reached through static forwarders that do nothing when it is absent. A one-shot timer is rearmed
 * whenever work ends. Before suspending, the timer callback checks again that no busy section is
 * open and that the whole interval has passed since the timer last started.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Threading;

using Autodesk.Pelvotor.Gui.ToolkitWrappers;

using AbortOnException = Autodesk.Pelvotor.Api.Interop.AbortOnException;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    /**
     * Monitor idleness.
     */
    public class IdleMonitor : Autodesk.Pelvotor.Api.Interop.LcOpIdleMonitorInterface
    {
        /// <summary>
        /// Stores the sync object and the current thread, and builds a one-shot timer whose handler
        /// is wrapped by AbortOnException.CallAction. It then registers this object with SetImpl,
        /// so calls through LcOpIdleMonitorInterface reach it.
        /// </summary>
        private IdleMonitor(System.ComponentModel.ISynchronizeInvoke syncObject)
        {
            m_sync_object = syncObject;
            m_current_thread = Thread.CurrentThread;

            // Field initializers run before the constructor body, so m_interval is already 15
            // minutes here and the timer gets 900000 ms.
            m_timer = new System.Timers.Timer(m_interval.TotalMilliseconds);
            // AutoReset is false, so the timer fires once per Start. Only StartTimer arms it
            // again.
            m_timer.AutoReset = false;
            m_timer.Elapsed += delegate(object s, ElapsedEventArgs args)
                { AbortOnException.CallAction(TimerElapsed, s, args); };
            m_timer.Disposed += TimerDisposed;
            // With a synchronizing object set, Elapsed is marshalled through it instead of running
            // on a thread-pool thread.
            m_timer.SynchronizingObject = m_sync_object;

            SetImpl(this);
        }

        /// <summary>
        /// The timer and the static instance are released only when disposing is true. The
        /// SetImpl(null) unregistration runs either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopTimer();
                DisposeTimer();

                if (s_instance != null)
                {
                    s_instance = null;
                }
            }

            SetImpl(null);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Counts every call. If no main window exists yet, no instance is created, but the count
        /// still rises and the message is still logged.
        /// </summary>
        public static void Initialize(System.ComponentModel.ISynchronizeInvoke syncObject)
        {
            if (s_instance == null)
            {
                if (NWForm.ApplicationMainWnd != null)
                {
                    s_instance = new IdleMonitor(syncObject);
                    s_instance.StartTimer();
                }

                PelvoTor.clr.LcUError.LogWideString("IdleMonitor: Initialized\n");
            }
            ++s_init_count;
        }

        /// <summary>
        /// Returns early when no instance exists, without touching the count. Example: after two
        /// Initialize calls, the first Terminate leaves the count at 1 and the second one disposes
        /// the instance.
        /// </summary>
        public static void Terminate()
        {
            if (s_instance == null)
            {
                return;
            }
            --s_init_count;
            if (s_init_count == 0)
            {
                s_instance.Dispose();
            }
            PelvoTor.clr.LcUError.LogWideString("IdleMonitor: Terminated\n");
        }

        /**
         * Check whether the idle monitoring instance is initialized.
         * (Useful only for an automated testing.)
         */
        public static bool IsInitialized { get { return s_instance != null; } }

        /**
         * Record that the currently ended action is done.
         */
        public static void ActionDone()
        {
            if (s_instance == null)
            {
                return;
            }
            s_instance.ActionDoneImpl();
        }
        public static void StartBusy()
        {
            if (s_instance == null)
            {
                return;
            }
            s_instance.StartBusyImpl();
        }
        public static void EndBusy()
        {
            if (s_instance == null)
            {
                return;
            }
            s_instance.EndBusyImpl();
        }
        /// <summary>
        /// LcOpIdleMonitorInterface methods
        /// </summary>
        public override void ActionDoneImpl()
        {
            StopTimer();
            if (s_hearbeat_suspended)
            {
                if (PelvoTor.clr.LcOpSecurity.ResumeHeartbeat())
                {
                    Autodesk.Pelvotor.OdViewDll.AppFrameBridge.HeartBeat(true);
                    s_hearbeat_suspended = false;

                    PelvoTor.clr.LcUError.LogWideString("IdleMonitor: ResumeHeartbeat\n");
                }
            }

            if (!Busy)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Only the step from 0 to 1 stops the timer and resumes the heartbeat. Nested starts just
        /// raise the count: two StartBusy calls and one EndBusy leave the count at 1, with the
        /// timer still off.
        /// </summary>
        public override void StartBusyImpl()
        {
            ++s_busy_count;
            if (s_busy_count == 1)
            {
                StopTimer();
                if (s_hearbeat_suspended)
                {
                    if (PelvoTor.clr.LcOpSecurity.ResumeHeartbeat())
                    {
                        Autodesk.Pelvotor.OdViewDll.AppFrameBridge.HeartBeat(true);
                        s_hearbeat_suspended = false;

                        PelvoTor.clr.LcUError.LogWideString("IdleMonitor: ResumeHeartbeat\n");
                    }
                }
            }
        }

        /// <summary>
        /// The timer restarts only when the count returns exactly to zero, that is, when the
        /// outermost busy section ends.
        /// </summary>
        public override void EndBusyImpl()
        {
            --s_busy_count;
            if (s_busy_count == 0)
            {
                StartTimer();
            }
        }

        private bool Busy { get { return s_busy_count > 0; } }

        /**
         * Handle destruction of the timer.
         */
        private void TimerDisposed(Object sender, EventArgs e)
        {
            m_timer = null;
        }

        /**
         * Entry point of the timer.
         */
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (m_timer == null) // Was disposed
            {
                return;
            }
            // Avoid race condition. Just in case.
            int syncPoint = Interlocked.CompareExchange(ref m_sync_point, 1, 0);
            if (syncPoint == 0)
            {
                // Check if Roamer was really idle that whole time.
                DateTime now = DateTime.UtcNow;

                if (!Busy)
                {
                    // Example: with the timer started at time T and firing at T plus 15 minutes,
                    // the elapsed 900000 ms meets the interval and the heartbeat is suspended. A
                    // later restart moves the stamp forward and starts the wait over.
                    if ((now - m_time_stamp).TotalMilliseconds >= m_interval.TotalMilliseconds)
                    {
                        if (PelvoTor.clr.LcOpSecurity.SuspendHeartbeat())
                        {
                            Autodesk.Pelvotor.OdViewDll.AppFrameBridge.HeartBeat(false);
                            // This static flag is what ActionDoneImpl and StartBusyImpl check
                            // before they try to resume.
                            s_hearbeat_suspended = true;

                            PelvoTor.clr.LcUError.LogWideString("IdleMonitor: SuspendHeartbeat\n");
                        }
                    }
                }
                
                // Releases the spin-lock so the next callback can run the check.
                m_sync_point = 0;
            }
        }

        /**
         * Start the idleness monitoring.
         */
        private void StartTimer()
        {
            if (m_timer != null)
            {
                // The timestamp is reset on every start, so the elapsed check always measures from
                // the most recent start.
                m_time_stamp = DateTime.UtcNow;
                m_timer.Start();
            }
        }

        /**
         * Stop the idleness monitoring.
         */
        private void StopTimer()
        {
            if (m_timer != null)
            {
                m_timer.Stop();
            }
        }

        /**
         * Destruct the idleness monitoring.
         */
        private void DisposeTimer()
        {
            if (m_timer != null)
            {
                m_timer.Dispose();
            }
        }

        private System.Timers.Timer m_timer = null;
        private ISynchronizeInvoke m_sync_object = null;
        private int m_sync_point = 0; // Used as a spin-lock.
        private Thread m_current_thread = null;
        private TimeSpan m_interval = TimeSpan.FromMinutes(15.0);
        private DateTime m_time_stamp;

        private static IdleMonitor s_instance = null;
        private static int s_init_count = 0;
        /// <summary>
        /// Nesting depth of StartBusy and EndBusy calls; Busy is true while it is above zero.
        /// </summary>
        private static int s_busy_count = 0;
        private static bool s_hearbeat_suspended = false;
    }
}
