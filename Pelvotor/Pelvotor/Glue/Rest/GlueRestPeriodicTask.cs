/*
 * Repeating task whose next run falls a fixed period after its last run, unless the base retry
 * schedule asks for an earlier one. The period is kept in ticks but set and read in milliseconds,
 * and it is read and written under the shared task lock.
 */
using System;
using System.Collections.Concurrent;

namespace Pelvotor.Glue.Rest
{
    #region Periodic Tasks

    public abstract class GlueRestPeriodicTask : GlueRestTask
    {

        /// <summary>
        /// Period in ticks; -1 until DesiredPeriodicity is set.
        /// </summary>
        long m_desired_periodicity_ticks = -1;

        public GlueRestPeriodicTask(string name, bool requires_authorisation,
            bool can_retry_login, Pelvotor.Glue.Rest.IDateTime datetime_impl = null)
            : base(name, requires_authorisation, can_retry_login, datetime_impl)
        {
        }

        public long DesiredPeriodicity
        {
            get
            {
                using (new TaskLockHelper())
                {
                    return m_desired_periodicity_ticks / TimeSpan.TicksPerMillisecond;
                }
            }
            set
            {
                using (new TaskLockHelper())
                {
                    m_desired_periodicity_ticks = value * TimeSpan.TicksPerMillisecond;
                }
            }
        }

        public override long DesiredNextRunTick
        {
            get
            {
                using (new TaskLockHelper())
                {
                    long alt_next_run = DesiredNextRunTickBaseImpl();
                    // The base returns MaxValue only after a successful run with no pending retry,
                    // and then the period applies; for example, 30000 ms gives LastRunTick +
                    // 300,000,000 ticks.
                    return alt_next_run != DateTime.MaxValue.Ticks
                        ? alt_next_run
                        : LastRunTick + m_desired_periodicity_ticks;
                }
            }
        }
    }
    #endregion
}
