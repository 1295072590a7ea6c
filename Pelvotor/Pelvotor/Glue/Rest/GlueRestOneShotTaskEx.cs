using System;
using Autodesk.Bim360.Glue.Rest.Client;

namespace Pelvotor.Glue.Rest
{
    public abstract class GlueRestOneShotTaskEx : GlueRestOneShotTask
    {
        public GlueRestOneShotTaskEx(string name, bool requires_authorisation,
            bool can_retry_login, Pelvotor.Glue.Rest.IDateTime datetime_impl = null)
            : base(name, requires_authorisation, can_retry_login, datetime_impl)
        {
            // The class name is the default outer message for every wrapped exception. Subclasses
            // may replace it after base construction.
            ExceptionMessage = GetType().Name;
        }

        /// <summary>
        /// Wrapper function returning the default value on a gluerest 404 exception and wrapping all other exceptions.
        /// </summary>
        public T TryCatchThrow404<T>(Func<T> v)
        {
            try
            {
                return v();
            }
            catch (AggregateException e)
            {
                // Only a 404 that arrives as the direct inner exception of an AggregateException,
                // as Task.Result throws it, counts as "not found". A nested 404 gets wrapped and
                // thrown.
                var restException = e.InnerException as GlueRestException;
                if (restException != null && System.Net.HttpStatusCode.NotFound == restException.StatusCode)
                {
                    // For reference types this is null, which callers treat as "resource absent"
                    // and not as a failure.
                    return default(T);
                }
                // Every failure leaves here as a GlueRestTaskException, which ExecuteWrapper
                // catches and turns into a registered error.
                throw new GlueRestTaskException(ExceptionMessage, e);
            }
            catch (Exception e)
            {
                throw new GlueRestTaskException(ExceptionMessage, e);
            }
        }

        /// <summary>
        /// Wrapper function to throw catch all exceptions.
        /// </summary>
        public T TryCatchThrow<T>(Func<T> v)
        {
            try
            {
                return v();
            }
            catch (Exception e)
            {
                throw new GlueRestTaskException(ExceptionMessage, e);
            }
        }

        /// <summary>
        /// Wrapper function to throw catch all exceptions.
        /// </summary>
        public void TryCatchThrow(Action v)
        {
            try
            {
                v();
            }
            catch (Exception e)
            {
                throw new GlueRestTaskException(ExceptionMessage, e);
            }
        }

        /// <summary>
        /// Verify predicate function and throw a GlueRestTaskException wrapping an InvalidOperationException with the given message.
        /// </summary>
        public void VerifyThrow(Func<bool> v, string internal_msg)
        {
            // The predicate is evaluated lazily. The given message goes on the inner exception, so
            // it shows up as the error details.
            if (!v())
            {
                throw new GlueRestTaskException(ExceptionMessage, new InvalidOperationException(internal_msg));
            }
        }
        /// <summary>
        /// Task Exception message to be tagged as inner exception type.
        /// Defaults to implemented class name.
        /// </summary>
        public string ExceptionMessage { get; set; }
    }
}
