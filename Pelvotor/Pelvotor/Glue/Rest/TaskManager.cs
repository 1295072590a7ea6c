/*
 * A process-wide scheduler that runs GlueRestTask objects on thread-pool tasks, with at most
 * MaxThreads runs at once. m_task_data lists the registered tasks. m_running_tasks maps each of
 * them to its live Task, or to null when idle. Both are changed only inside TaskLockHelper scopes.
 * On-demand and one-shot tasks are started directly by callers. A dispatcher loop started with
 * StartDispatcher picks due periodic tasks and retries failed ones. The expected order is Init,
 * then StartDispatcher, then work, then Term.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    public class TaskManager
    {
        /// <summary>
        /// Replaces Instance with a fresh manager. The default clock and thread implementations are
        /// used when none are given.
        /// </summary>
        public static void Init(IDateTime datetime_impl = null, IThread thread_impl = null)
        {
            TaskManager.Instance = new TaskManager();
            TaskManager.Instance.m_datetime_impl = datetime_impl ?? new DateTimeImpl();
            TaskManager.Instance.m_thread_impl = thread_impl ?? new ThreadImpl();
        }

        /// <summary>
        /// Stops the dispatcher on a pool thread and then clears Instance. Code that reads Instance
        /// after Term sees null.
        /// </summary>
        public static async Task Term()
        {
            await Task.Run((() =>
            {
                TaskManager.Instance.StopDispatcher();
                TaskManager.Instance = null;
            }));
        }

        protected internal TaskManager()
        {
        }

        public static TaskManager Instance { get; private set; }

        public void StartDispatcher()
        {
            using (new TaskLockHelper())
            {
                this.m_dispatcher_task = Task.Run(() => this.DispatcherMethod());
            }
        }

        /// <summary>
        /// Sets the terminating flag and then loops until the dispatcher task finishes. On each
        /// pass it shuts down and unregisters idle tasks, then waits up to 100 ms. Running tasks
        /// are skipped and are picked up on a later pass once they stop. The dispatcher itself
        /// exits only after the running count reaches zero.
        /// </summary>
        public void StopDispatcher()
        {
            if (this.m_dispatcher_task == null)
                return;

            this.IsTerminating = true;
            while (!this.m_dispatcher_task.IsCompleted)
            {
                using (new TaskLockHelper())
                {
                    for (int index = this.m_task_data.Count - 1; index >= 0; --index)
                    {
                        GlueRestTask grt = this.m_task_data[index];
                        if (!grt.IsRunning)
                        {
                            grt.ShutDown();
                            this.m_task_data.RemoveAt(index);
                        }
                    }
                }

                this.m_dispatcher_task.Wait(100);
            }

            this.m_dispatcher_task = null;
        }

        public void AddPeriodicTask(GlueRestPeriodicTask grpt)
        {
            this.AddTask(grpt);
        }

        public void AddOnDemandTask(GlueRestOnDemandTask grodt)
        {
            this.AddTask(grodt);
        }

        /// <summary>
        /// Registers the task on first use. It returns false when terminating or when the task is
        /// already running. A Completed task is reset and marked to retry now, so it can run again.
        /// It returns true only when a run was started.
        /// </summary>
        public bool RunOnDemandTask(GlueRestOnDemandTask grodt)
        {
            using (new TaskLockHelper())
            {
                if (this.m_terminating)
                    return false;

                // TaskManager code calls RunTask, which opens its own TaskLockHelper scope inside
                // this one, so the lock must allow re-entry on the same thread.
                if (!this.m_task_data.Contains(grodt))
                    this.AddOnDemandTask(grodt);
                if (grodt.IsRunning)
                    return false;

                if (grodt.RunStatus == GlueRestTask.TaskRunStatus.Completed)
                {
                    grodt.RunStatus = GlueRestTask.TaskRunStatus.Reset;
                    grodt.RetryNow();
                }

                this.RunTask(grodt);
                return true;
            }
        }

        /// <summary>
        /// Registers and starts in one step. Passing an instance that is still registered, because
        /// it is running or ended unsuccessfully, makes AddTask throw. During termination the call
        /// does nothing and does not throw.
        /// </summary>
        public void RunOneShotTask(GlueRestOneShotTask grost)
        {
            if (grost == null)
                throw new ArgumentNullException();

            using (new TaskLockHelper())
            {
                if (this.m_terminating)
                    return;

                this.AddTask(grost);
                if (grost.IsRunning)
                    throw new ArgumentException("This one-shot task is already running.");

                this.RunTask(grost);
            }
        }

        public bool HasTask(GlueRestTask grt)
        {
            return this.m_task_data.Contains(grt);
        }

        public bool HasBackgroundTask(GlueRestTask grt)
        {
            // True only between RunTask scheduling the task and its completion callback clearing
            // the entry.
            return this.m_running_tasks.ContainsKey(grt) && this.m_running_tasks[grt] != null;
        }

        /// <summary>
        /// A null entry in m_running_tasks marks a registered task that is not running.
        /// </summary>
        private void AddTask(GlueRestTask grt)
        {
            if (this.m_task_data.Contains(grt))
                throw new ArgumentException("Cannot add the same task twice.");

            this.m_task_data.Add(grt);
            this.m_running_tasks[grt] = null;
        }

        /// <summary>
        /// The running count and the Starting status are set before the work is scheduled, so the
        /// dispatcher cannot pick the same task twice. When the run ends, the entry is cleared and
        /// the count drops. A one-shot task is unregistered only if it ended Completed. Otherwise
        /// it stays registered so that DispatchCycle can retry it.
        /// </summary>
        private void RunTask(GlueRestTask grt)
        {
            using (new TaskLockHelper())
            {
                ++this.m_num_running_tasks;
                grt.RunStatus = GlueRestTask.TaskRunStatus.Starting;
                this.m_running_tasks[grt] = Task.Run(() =>
                  AbortOnException.CallAction((AbortOnException.Action0)(() =>
                  {
                      grt.ExecuteWrapper();
                      using (new TaskLockHelper())
                      {
                          this.m_running_tasks[grt] = null;
                          --this.m_num_running_tasks;
                          if (!(grt is GlueRestOneShotTask))
                              return;

                          if (grt.RunStatus != GlueRestTask.TaskRunStatus.Completed)
                              return;

                          this.RemoveTask(grt);
                      }
                  })));
            }
        }

        private void RemoveTask(GlueRestTask grt)
        {
            using (new TaskLockHelper())
            {
                this.m_task_data.Remove(grt);
                this.m_running_tasks.Remove(grt);
            }
        }

        public bool IsTerminating
        {
            get
            {
                using (new TaskLockHelper())
                    return this.m_terminating;
            }
            private set
            {
                using (new TaskLockHelper())
                    this.m_terminating = value;
            }
        }

        /// <summary>
        /// Reads the login state under the data lock before taking the task lock, so the two locks
        /// are not held together here. After termination is requested, the method keeps sleeping
        /// until all runs have finished, including those started directly by callers.
        /// </summary>
        private void DispatcherMethod()
        {
            while (!this.IsTerminating)
            {
                bool isLoggedIn = false;
                GlueRestImpl instance = GlueRestImpl.CSharpInstance;
                if (instance != null)
                {
                    using (DataLockHelper helper = new DataLockHelper(instance))
                        isLoggedIn = instance.IsLoggedIn(helper.Lock);
                }

                using (new TaskLockHelper())
                    this.DispatchCycle(isLoggedIn);
                this.m_thread_impl.Sleep(TaskManager.DispatchInterval, TaskManager.DispatchIntervalId);
            }

            while (this.m_num_running_tasks > 0)
                this.m_thread_impl.Sleep(TaskManager.DispatchTerminate, TaskManager.DispatchTerminateId);
        }

        private void DispatchCycle(bool is_logged_in)
        {
            using (new TaskLockHelper())
            {
                if (this.m_terminating)
                    return;

                // The limit counts every run, including those started by callers, so
                // caller-started work can leave the dispatcher no free slots.
                while (this.m_num_running_tasks < MaxThreads)
                {
                    // Candidates are tasks that are not running and not Completed. They must also
                    // be periodic or have failed before, so a fresh one-shot or on-demand task is
                    // never started here. A task that requires authorisation waits for login
                    // unless it is a retry. The earliest DesiredNextRunTick wins. For example,
                    // with tasks due at now-5 and now+10 ticks, the first is started and the loop
                    // then stops because the second is not yet due.
                    GlueRestTask nextTask = this.m_task_data.Where<GlueRestTask>(x => !x.IsRunning && !(x.RunStatus == GlueRestTask.TaskRunStatus.Completed)).Where<GlueRestTask>(x => x is GlueRestPeriodicTask || x.FailCount > 0).Where<GlueRestTask>(x => is_logged_in || !x.RequiresAuthorisation || x.FailCount > 0).OrderBy<GlueRestTask, long>(x => x.DesiredNextRunTick).FirstOrDefault<GlueRestTask>();
                    if (nextTask == null)
                        break;

                    if (nextTask.DesiredNextRunTick > this.m_datetime_impl.UtcNow.Ticks)
                        break;

                    this.RunTask(nextTask);
                }
            }
        }

        internal void AcquireTaskLock()
        {
            Monitor.Enter(this.m_task_lock);
            // The counter is changed only while the monitor is held.
            ++this.m_task_lock_count;
        }

        internal void ReleaseTaskLock()
        {
            --this.m_task_lock_count;
            Monitor.Exit(this.m_task_lock);
        }

        public bool IsLockedOnThisThread
        {
            get
            {
                if (Monitor.IsEntered(this.m_task_lock))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Probes with TryEnter and releases the lock immediately. The answer can be stale as soon
        /// as it is returned.
        /// </summary>
        public bool IsLockedOnAnyThread
        {
            get
            {
                if (Monitor.IsEntered(this.m_task_lock))
                    return true;

                if (Monitor.TryEnter(this.m_task_lock))
                {
                    Monitor.Exit(this.m_task_lock);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// These names are passed with the matching interval to IThread.Sleep.
        /// </summary>
        public static string DispatchIntervalId => nameof(DispatchInterval);

        public static string DispatchTerminateId => nameof(DispatchTerminate);

        protected IDateTime m_datetime_impl;
        protected IThread m_thread_impl;
        private const int DispatchInterval = 500;
        private const int DispatchTerminate = 100;
        public const int MaxThreads = 16;
        private object m_task_lock = new object();
        private int m_task_lock_count;
        private int m_num_running_tasks;
        private bool m_terminating;
        private List<GlueRestTask> m_task_data = new List<GlueRestTask>();
        private Dictionary<GlueRestTask, Task> m_running_tasks = new Dictionary<GlueRestTask, Task>();
        private Task m_dispatcher_task;
    }
}
