// Engine stand-in: Autodesk.Pelvotor.Api.Progress: cancelling, and the errors reported through it
// (kept, with their codes, in the order reported).
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        private readonly List<Tuple<int, string>> m_errors = new List<Tuple<int, string>>();

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            IsCanceled = true;
        }

        public void ReportError(int code, string message)
        {
            m_errors.Add(Tuple.Create(code, message));
        }

        public IList<Tuple<int, string>> Errors { get { return m_errors.AsReadOnly(); } }
    }
}
