/*
 * Wraps a delegate as a one-shot task. Execute returns false when no delegate was given; otherwise
 * it returns the delegate's result, and exceptions from the delegate propagate to the base task.
 */
using System;

namespace Pelvotor.Glue.Rest
{
    internal class TaskMethod : GlueRestOneShotTask
    {
        public TaskMethod(string name, bool requires_authorisation, bool can_retry_login, Func<bool> method)
          : base(name, requires_authorisation, can_retry_login)
        {
            this.m_method = method;
        }

        protected override bool Execute()
        {
            return this.m_method != null && this.m_method();
        }

        private Func<bool> m_method;
    }
}
