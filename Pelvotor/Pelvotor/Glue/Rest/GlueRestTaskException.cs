/*
 * Exception type that task bodies throw to fail a run; ExecuteWrapper catches it and registers its
 * message and inner details as an error.
 */
using System;
namespace Pelvotor.Glue.Rest
{
    public class GlueRestTaskException : Exception
    {
        public GlueRestTaskException()
        {
        }

        public GlueRestTaskException(string message)
            : base(message)
        {
        }

        public GlueRestTaskException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
