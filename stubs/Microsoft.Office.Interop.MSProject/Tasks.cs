// Stand-in for Microsoft.Office.Interop.MSProject.Tasks, a list of tasks (e.g. a task's outline children).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.MSProject
{
    public class Tasks : IEnumerable
    {
        private readonly List<Task> m_tasks = new List<Task>();

        public int Count
        {
            get { return m_tasks.Count; }
        }

        internal void Add(Task task)
        {
            m_tasks.Add(task);
        }

        public IEnumerator GetEnumerator()
        {
            return m_tasks.GetEnumerator();
        }
    }
}
