/*
 * Keeps an ordered list of strings in which no two entries are equal when case is ignored. It is
 * backed by an OrderedDictionary that uses each string as both key and value, under an
 * OrdinalIgnoreCase comparer. The generic IList<string> members do the work, and the non-generic
 * IList and ICollection members check that arguments are strings before forwarding to them.
 * Enumeration yields the stored values in insertion order, so indexes, CopyTo and the enumerator
 * agree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace Autodesk.Pelvotor.Gui.Command
{
    public class CaseInsensitiveList : IList<string>, IList
    {
        /// <summary>
        /// Scans positions in order and returns the first ordinal case-insensitive match, or -1;
        /// with entries "A.txt" and "b.txt", IndexOf("B.TXT") returns 1.
        /// </summary>
        public int IndexOf(string val)
        {
            for (int i = 0; i < m_col.Count; i++)
            {
                if (string.Compare((string)m_col[i], val, CultureInfo.CurrentCulture,
                    CompareOptions.OrdinalIgnoreCase) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Because the string is also the key, inserting a value equal to an existing entry when
        /// case is ignored throws ArgumentException from the dictionary.
        /// </summary>
        public void Insert(int index, string val)
        {
            m_col.Insert(index, val, val);
        }

        public void RemoveAt(int index)
        {
            m_col.RemoveAt(index);
        }

        public string this[int index]
        {
            get { return (string)m_col[index]; }
            // Replaces an entry by removing it and inserting the new string at the same position,
            // which keeps the key in step with the stored value.
            set
            {
                RemoveAt(index);
                Insert(index, value);
            }
        }

        public int Count
        {
            get { return m_col.Count; }
        }

        public bool IsReadOnly
        {
            get { return m_col.IsReadOnly; }
        }

        public void Add(string val)
        {
            m_col.Add(val, val);
        }

        public void Clear()
        {
            m_col.Clear();
        }

        public bool Contains(string val)
        {
            return m_col.Contains(val);
        }

        /// <summary>
        /// Walks the enumerator and fills consecutive slots from arrayIndex; there is no length
        /// check, so a short array throws IndexOutOfRangeException once the writes pass its end.
        /// </summary>
        public void CopyTo(string[] array, int arrayIndex)
        {
            int index = arrayIndex;
            foreach (string val in this)
            {
                array[index] = val;
                index = index + 1;
            }
        }

        /// <summary>
        /// Checking Contains first lets the result report whether anything was removed.
        /// </summary>
        public bool Remove(string item)
        {
            if (Contains(item))
            {
                m_col.Remove(item);
                return true;
            }

            return false;
        }

        public IEnumerator<string> GetEnumerator()
        {
            foreach (DictionaryEntry val in m_col)
            {
                yield return (string)val.Value;
            }
        }

        private OrderedDictionary m_col = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Only an exact System.String passes, and a null argument throws NullReferenceException
        /// from GetType; the other IList members below use the same check.
        /// </summary>
        int IList.IndexOf(object val)
        {
            if (val.GetType() != typeof(String))
            {
                throw new ArgumentException("val must be a String.", "val");
            }

            return IndexOf((string)val);
        }

        void IList.Insert(int index, object val)
        {
            if (val.GetType() != typeof(String))
            {
                throw new ArgumentException("val must be a String.", "val");
            }

            Insert(index, (string)val);
        }

        void IList.Remove(object val)
        {
            if (val.GetType() != typeof(String))
            {
                throw new ArgumentException("val must be a String.", "val");
            }

            Remove((string)val);
        }

        object IList.this[int index]
        {
            get { return ((IList<string>)this)[index]; }
            set
            {
                if (value.GetType() != typeof(String))
                {
                    throw new ArgumentException("value must be a String.", "value");
                }

                ((IList<string>)this)[index] = (string)value;
            }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Add appends, so the new item's index is Count - 1.
        /// </summary>
        int IList.Add(object val)
        {
            if (val.GetType() != typeof(String))
            {
                throw new ArgumentException("val must be a String.", "val");
            }

            Add((string)val);
            int index = this.m_col.Count - 1;
            return index;
        }

        bool IList.Contains(object val)
        {
            if (val.GetType() != typeof(String))
            {
                throw new ArgumentException("val must be a String.", "val");
            }

            return Contains((string)val);
        }

        /// <summary>
        /// The array's runtime type must be exactly string[].
        /// </summary>
        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            if (array.GetType() != typeof(string[]))
            {
                throw new ArgumentException("array must be a string array", "array");
            }

            CopyTo((string[])array, arrayIndex);
        }

        /// <summary>
        /// The list itself serves as the lock object, and IsSynchronized stays false because no
        /// member locks.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return this; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<string>)this).GetEnumerator();
        }
    }
}
