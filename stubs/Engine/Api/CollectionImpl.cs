// Engine stand-in: the host API's shared list helpers (index checks, copying, enumerating a
// read-only native list by index).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public static class CollectionImpl<T>
    {
        public static void ValidateIndex(IList<T> list, int index)
        {
            if (index < 0 || index >= list.Count)
                throw new ArgumentOutOfRangeException("index");
        }

        public static void CopyTo(IList<T> list, Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            for (int i = 0; i < list.Count; i++)
                array.SetValue(list[i], index + i);
        }

        public static void CopyTo(IList<T> list, T[] array, int arrayIndex)
        {
            CopyTo(list, (Array)array, arrayIndex);
        }

        public static void CopyTo(IList<T> list, ICollection<T> to)
        {
            for (int i = 0; i < list.Count; i++)
                to.Add(list[i]);
        }
    }

    public class ListEnumerator<T> : IEnumerator<T>
    {
        private readonly IList<T> m_list;
        private int m_index = -1;

        public ListEnumerator(IList<T> list)
        {
            m_list = list;
        }

        public T Current { get { return m_list[m_index]; } }
        object IEnumerator.Current { get { return Current; } }

        public bool MoveNext()
        {
            return ++m_index < m_list.Count;
        }

        public void Reset()
        {
            m_index = -1;
        }

        public void Dispose()
        {
        }
    }
}
