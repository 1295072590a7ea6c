// Host API stand-in: Autodesk.Pelvotor.Api.Progress, a running progress report split into nested
// sub-operations, each covering a share of its parent's bar.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        private readonly Stack<string> m_operations = new Stack<string>();

        public string CurrentOperation
        {
            get { return m_operations.Count == 0 ? null : m_operations.Peek(); }
        }

        public void BeginSubOperation(double fraction, string message)
        {
            m_operations.Push(message);
        }

        public void EndSubOperation()
        {
            if (m_operations.Count != 0)
                m_operations.Pop();
        }
    }
}
