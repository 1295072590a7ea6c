// Engine stand-in: the shared body of the host API's collections of native-backed items
// (ModelItemCollection, SelectionSourceCollection). The items live in the managed state of the
// native block, so every wrapper over the same block sees the same items.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public abstract class NativeCollection<T> : NativeHandle, IList<T>
    {
        protected NativeCollection(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        private unsafe List<T> Items
        {
            get { return NativeObjects.State<List<T>>(m_handle.ToPointer()); }
        }

        public int Count { get { return Items.Count; } }
        bool ICollection<T>.IsReadOnly { get { return false; } }
        public T this[int index] { get { return Items[index]; } set { Items[index] = value; } }
        public void Add(T item) { Items.Add(item); }
        public void AddRange(IEnumerable<T> items) { Items.AddRange(items); }
        public void Clear() { Items.Clear(); }
        public bool Contains(T item) { return Items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public void Insert(int index, T item) { Items.Insert(index, item); }
        public bool Remove(T item) { return Items.Remove(item); }
        public void RemoveAt(int index) { Items.RemoveAt(index); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        protected static unsafe NativeHandleInit NewBlock<TNative>() where TNative : unmanaged
        {
            return new NativeHandleInit(NativeObjects.New<TNative>(), NativeHandleOwnership.Owned, null);
        }
    }
}
