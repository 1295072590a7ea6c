/*
 * Base for scheduled Glue REST jobs: subclasses implement Execute, and ExecuteWrapper runs it,
 * turns a GlueRestTaskException into a registered error, counts failures and advances a guarded
 * status machine. Status, fail count, success flag and last run time are read and written under
 * the shared task lock, and DesiredNextRunTick turns them into a schedule with exponential retry
 * backoff. Callers move the status to Starting before calling ExecuteWrapper. One-shot and
 * on-demand tasks end in Completed, which sets the event that Wait polls; ShutDown forces that
 * state at termination.
 */
using Autodesk.Bim360.Glue.Rest.Client;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    #region Task class

    public abstract class GlueRestTask
    {
        /// <summary>
        /// Allowed transitions are Reset to Starting, Starting to Running and Running to Ended;
        /// Ended may go to Starting, Completed or Reset, and Completed only back to Reset. The
        /// RunStatus setter throws on any other change.
        /// </summary>
        public enum TaskRunStatus
        {
            Reset,
            Starting,
            Running,
            Ended,
            Completed
        }

        //Functional part
        protected Pelvotor.Glue.Rest.IDateTime m_datetime_impl;
        public GlueRestTask(string name, bool requires_authorisation,
            bool can_retry_login, Pelvotor.Glue.Rest.IDateTime datetime_impl = null)
        {
            Name = name;
            RequiresAuthorisation = requires_authorisation;
            CanRetryLogin = can_retry_login;
            m_datetime_impl = datetime_impl ?? new Pelvotor.Glue.Rest.DateTimeImpl();
        }

        /// <summary>
        /// Returns true on success; a false return or a thrown GlueRestTaskException counts as a
        /// failure.
        /// </summary>
        protected abstract bool Execute();

        public void ExecuteWrapper()
        {
            // Throws InvalidOperationException unless the status is Starting (or already Running).
            RunStatus = TaskRunStatus.Running;
            bool success = false;
            try
            {
                // Only GlueRestTaskException is caught below; any other exception leaves this
                // method with the status still Running and nothing recorded.
                success = Execute();
            }
            catch (GlueRestTaskException e)
            {
                string msg = "";
                // Aggregate inner exceptions, as thrown by a task's Result, are flattened to one
                // root message per line; for example, two faults give their two messages on
                // separate lines, with the trailing newline trimmed.
                if (e.InnerException != null && e.InnerException is AggregateException)
                {
                    foreach (Exception ie in (e.InnerException as AggregateException).Flatten().InnerExceptions)
                    {
                        msg += ie.GetBaseException().Message + "\n";
                    }
                    msg = msg.Trim();
                }
                else
                {
                    msg = e.GetBaseException().Message;
                }
                // The exception's own message becomes the description and the root messages the
                // details, while m_error_id selects the job id.
                RegisterError(m_error_id, e.Message, msg);
            }
            if (success)
            {
                // Marks any earlier error for this job as fixed and resets the backoff.
                UnregisterError(m_error_id);
                LastRunSuccessful = true;
                FailCount = 0;
            }
            else
            {
                LastRunSuccessful = false;
                FailCount++;
                // A new login is queued on the first failure of a streak only, through the glue
                // LogInTask.
                if (FailCount == 1 && CanRetryLogin)
                {
                    // try to log in again
                    GlueRestImpl glue = GlueRestImpl.CSharpInstance;
                    if (null != glue)
                    {
                        TaskManager.Instance.RunOnDemandTask(glue.LogInTask);
                    }
                }
            }
            using (var guard = new TaskLockHelper())
            {
                RunStatus = TaskRunStatus.Ended;
                // The stamp is taken after the run, so retry delays and periods count from the end
                // of the run.
                LastRunTick = m_datetime_impl.UtcNow.Ticks;
                // all successes de facto complete tasks
                if (FailCount == 0 || (MaxFailures >= 0 && FailCount >= MaxFailures))
                {
                    // With MaxFailures 3, the first two failures stop at Ended and stay
                    // schedulable, and the third moves a one-shot or on-demand task to Completed.
                    // A negative MaxFailures never completes on failure, and periodic tasks always
                    // stay at Ended here.
                    if ((this is GlueRestOneShotTask) || (this is GlueRestOnDemandTask))
                    {
                        RunStatus = TaskRunStatus.Completed;
                    }
                }
            }
        }

        public string Name { get; private set; }

        public bool RequiresAuthorisation { get; private set; }

        public bool CanRetryLogin { get; private set; }

        TaskRunStatus m_run_status;
        public bool IsRunning
        {
            get
            {
                return RunStatus == TaskRunStatus.Starting || RunStatus == TaskRunStatus.Running;
            }
        }
        public TaskRunStatus RunStatus
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return m_run_status;
                }
            }
            set
            {
                using (new TaskLockHelper())
                {
                    if (m_run_status != value)
                    {
                        if ((m_run_status == TaskRunStatus.Reset && value == TaskRunStatus.Starting)
                            || (m_run_status == TaskRunStatus.Starting && value == TaskRunStatus.Running)
                            || (m_run_status == TaskRunStatus.Running && value == TaskRunStatus.Ended)
                            || (m_run_status == TaskRunStatus.Ended &&
                                (value == TaskRunStatus.Starting
                                    || value == TaskRunStatus.Completed
                                    || value == TaskRunStatus.Reset))
                            || (m_run_status == TaskRunStatus.Completed && value == TaskRunStatus.Reset))
                        {
                            // Reset rearms the completion event and Completed releases every Wait.
                            if (value == TaskRunStatus.Reset)
                            {
                                m_complete.Reset();
                            }
                            else if (value == TaskRunStatus.Completed)
                            {
                                m_complete.Set();
                            }
                            m_run_status = value;
                        }
                        else
                        {
                            throw new InvalidOperationException("forbidden task status transition: " +
                                RunStatus.ToString() + " -> " + value.ToString());
                        }
                    }
                }
            }
        }

        int m_fail_count = 0;
        public int FailCount
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return m_fail_count;
                }
            }
            private set
            {
                using (new TaskLockHelper())
                {
                    m_fail_count = value;
                }
            }
        }
        /// <summary>
        /// Number of failures after which a one-shot or on-demand task completes; a negative value
        /// means it never completes on failure.
        /// </summary>
        int m_max_failures = 3;
        public int MaxFailures
        {
            get { using (new TaskLockHelper()) { return m_max_failures; } }
            set { using (new TaskLockHelper()) { m_max_failures = value; } }
        }
        bool m_success;
        public bool LastRunSuccessful
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return m_success;
                }
            }
            private set
            {
                using (new TaskLockHelper())
                {
                    m_success = value;
                }
            }
        }

        /// <summary>
        /// The job id is Name alone for a null or blank error id, otherwise Name_errorid; for
        /// example, TaskDownloadNwfData_ followed by a model GUID.
        /// </summary>
        string GetJobId(string error_id)
        {
            if (string.IsNullOrWhiteSpace(error_id))
            {
                return Name;
            }
            return Name + "_" + error_id;
        }
        /// <summary>
        /// Adds an Active error for this job under the glue data lock; nothing is recorded when no
        /// glue instance exists.
        /// </summary>
        protected void RegisterError(string error_id, string description, string details)
        {
            var error_desc = new LcGrErrorDesc(
                Name,
                GetJobId(error_id),
                description,
                details,
                LcGrErrorDescErrorState.Active,
                System.DateTime.UtcNow);
            GlueRestImpl glue = GlueRestImpl.CSharpInstance;
            if (null != glue)
            {
                using (DataLockHelper d = new DataLockHelper(glue))
                {
                    glue.AddError(d.Lock, error_desc);
                }
            }
        }
        /// <summary>
        /// Sets the error with the matching job id to Fixed, so subject_id must equal the id used
        /// in RegisterError.
        /// </summary>
        protected void UnregisterError(string subject_id)
        {
            GlueRestImpl glue = GlueRestImpl.CSharpInstance;
            if (null != glue)
            {
                using (DataLockHelper d = new DataLockHelper(glue))
                {
                    glue.UpdateErrorState(d.Lock, GetJobId(subject_id), LcGrErrorDescErrorState.Fixed);
                }
            }
        }

        bool m_retry_now;
        /// <summary>
        /// Suffix of this task's error job id; subclasses set it per subject.
        /// </summary>
        protected string m_error_id;

        /// <summary>
        /// -1 means the task has never finished a run.
        /// </summary>
        long m_last_run_tick = -1;
        public long LastRunTick
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return m_last_run_tick;
                }
            }
            private set
            {
                using (new TaskLockHelper())
                {
                    m_last_run_tick = value;
                }
            }
        }
        public bool ShouldCancel
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return TaskManager.Instance.IsTerminating;
                }
            }
        }

        /// <summary>
        /// Reads the fields directly, so callers must hold the task lock. A task that has never run
        /// gets tick 0. A pending RetryNow also gets 0, but only once, because the read clears the
        /// flag. After a failure the next run is the last run plus the backoff, and otherwise
        /// MaxValue means no run is wanted.
        /// </summary>
        protected long DesiredNextRunTickBaseImpl()
        {
            if (m_last_run_tick == -1)
            {
                return 0;
            }
            if (m_retry_now)
            {
                m_retry_now = false;
                return 0;
            }
            if (m_fail_count > 0)
            {
                return m_last_run_tick + RetryDelayTicks;
            }
            return DateTime.MaxValue.Ticks;
        }

        public virtual long DesiredNextRunTick
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return DesiredNextRunTickBaseImpl();
                }
            }
        }
        /// <summary>
        /// A fail count of 1 gives 2 s (20,000,000 ticks), 3 gives 8 s, and 6 or more stays at 64
        /// s.
        /// </summary>
        public virtual long RetryDelayTicks
        {
            get
            {
                using (new TaskLockHelper())
                {
                    // exponential backoff: 2^failures, up to 64 seconds
                    return (long)(Math.Pow(2, Math.Min(m_fail_count, 6)) * 1000 * TimeSpan.TicksPerMillisecond);
                }
            }
        }

        /// <summary>
        /// Clearing the fail count also drops the backoff, and the flag makes the next schedule
        /// read return 0.
        /// </summary>
        public void RetryNow()
        {
            using (new TaskLockHelper())
            {
                m_retry_now = true;
                m_fail_count = 0;
            }
        }

        /// <summary>
        /// Builds the client under impl's data lock, passing RequiresAuthorisation; a null impl
        /// throws ArgumentNullException.
        /// </summary>
        public Autodesk.Glue.GlueRESTAPI GetRestApi(GlueRestImpl impl, string account_id)
        {
            if (impl == null)
            {
                throw new ArgumentNullException("impl");
            }
            using (DataLockHelper d = new DataLockHelper(impl))
            {
                return impl.GetRestApi(d.Lock, account_id, RequiresAuthorisation);
            }
        }

        public IGlueClient GetRestApiV3(GlueRestImpl impl, string account_id)
        {
            if (impl == null)
            {
                throw new ArgumentNullException("impl");
            }
            using (DataLockHelper d = new DataLockHelper(impl))
            {
                return impl.GetRestApiV3(d.Lock, account_id, RequiresAuthorisation);
            }
        }

        ManualResetEventSlim m_complete = new ManualResetEventSlim(false);
        /// <summary>
        /// Polls the completion event every second and returns only once the task reaches Completed
        /// or ShutDown runs; while the task stays at Ended, the caller stays blocked.
        /// </summary>
        public void Wait()
        {
            while (!m_complete.Wait(1000))
            {
            }
        }

        /// <summary>
        /// Writes the fields directly and skips the transition checks, so any state moves to
        /// Completed and every waiter is released.
        /// </summary>
        internal void ShutDown()
        {
            m_success = false;
            m_retry_now = false;
            m_error_id = "Application termination.";
            m_run_status = TaskRunStatus.Completed;
            m_complete.Set();
        }
    }

    #endregion
}
