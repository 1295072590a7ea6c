// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceProviderException, what a data
// source provider throws when it cannot give its tasks.
using System;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerDataSourceProviderException : Exception
    {
        public TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus status)
            : this(status, null)
        {
        }

        public TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus status, string message)
            : base(message)
        {
            Status = status;
        }

        public TimelinerDataSourceProviderExceptionStatus Status { get; private set; }
    }
}
