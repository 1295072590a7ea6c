/*
 * Marker base for tasks run on demand; it adds nothing but its type, which ExecuteWrapper checks
 * to let a finished run reach Completed.
 */
namespace Pelvotor.Glue.Rest
{
    #region On Demand Tasks

    public abstract class GlueRestOnDemandTask : GlueRestTask
    {
        public GlueRestOnDemandTask(string name, bool requires_authorisation,
            bool can_retry_login, Pelvotor.Glue.Rest.IDateTime datetime_impl = null)
            : base(name, requires_authorisation, can_retry_login, datetime_impl)
        {
        }
    }

    #endregion
}
