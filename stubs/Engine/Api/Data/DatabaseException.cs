// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseException, an error of the document's database
// with its code.
using System;

namespace Autodesk.Pelvotor.Api.Data
{
    public class DatabaseException : Exception
    {
        public DatabaseException(string message, int errorCode, Exception inner = null)
            : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
