/*
 * Marker base for one-shot tasks; it adds no behaviour, but ExecuteWrapper checks this type to
 * move a finished run to Completed.
 */
namespace Pelvotor.Glue.Rest
{
    #region One Shot Tasks

    public abstract class GlueRestOneShotTask : GlueRestTask
    {
        public GlueRestOneShotTask(string name, bool requires_authorisation,
            bool can_retry_login, Pelvotor.Glue.Rest.IDateTime datetime_impl = null)
            : base(name, requires_authorisation, can_retry_login, datetime_impl)
        {
        }
    }

    #endregion
}
