/*
 * Presents a native list of selection-tree interfaces as a read-only
 * IList<LcRmSelectionTreeInterface> and as a non-generic IList. Reads go through three native
 * calls, Size, SwigGetItem and SwigIndexOf, each preceded by NativeHandleImpl.RuntimeChecks.
 * Contains and IndexOf share SwigIndexOf, and enumeration uses ListEnumerator over this list.
 * Every mutating member, generic or not, throws NotSupportedException. Items come back as new
 * wrappers with Exclusive ownership and this list as parent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmSelectionTreeInterfaces : NativeHandle, IList<LcRmSelectionTreeInterface>, IList
  {
    public LcRmSelectionTreeInterface this[int index]
    {
      get
      {
        CollectionImpl<LcRmSelectionTreeInterface>.ValidateIndex(this,index);
        // Each read builds a new wrapper via SwigGetItem, so two reads of the same index give
        // distinct managed objects around one native item.
        return SwigGetItem(index);
      }
    }
    /// <summary>
    /// The generic indexer's getter reuses the public one; its setter, like every mutator below,
    /// throws, because the list cannot be changed from managed code.
    /// </summary>
    LcRmSelectionTreeInterface IList<LcRmSelectionTreeInterface>.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        throw new System.NotSupportedException("Object is read-only");
      }
    }
    
    int IList.Add(object value)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void ICollection<LcRmSelectionTreeInterface>.Add(LcRmSelectionTreeInterface item)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void IList.Clear()
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void ICollection<LcRmSelectionTreeInterface>.Clear()
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void IList.Remove(object value)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    [return:MarshalAs(UnmanagedType.U1)]bool ICollection<LcRmSelectionTreeInterface>.Remove(LcRmSelectionTreeInterface item)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void IList.Insert(int index, object value)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void IList<LcRmSelectionTreeInterface>.Insert(int index, LcRmSelectionTreeInterface item)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void IList<LcRmSelectionTreeInterface>.RemoveAt(int index)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    
    void IList.RemoveAt(int index)
    {
      throw new System.NotSupportedException("Object is read-only");
    }
    [return:MarshalAs(UnmanagedType.U1)]bool IList.Contains(object value)
    {
      // Objects that are not LcRmSelectionTreeInterface, including null, give false without any
      // native call; IList.IndexOf returns -1 in the same case.
      LcRmSelectionTreeInterface item = value as LcRmSelectionTreeInterface;
      if ((item != null))
      {
        GC.KeepAlive(this);
        return Contains(item);
      }
      return false;
    }
    
    [return:MarshalAs(UnmanagedType.U1)]
    public bool Contains(LcRmSelectionTreeInterface item)
    {
      // Any non-negative index counts as found and any result below zero as absent, so an item at
      // position 0 is still reported as contained.
      return SwigIndexOf(item) >= 0;
    }
    
    void ICollection.CopyTo(System.Array array, int index)
    {
      // Copying is delegated to CollectionImpl, as are both public CopyTo overloads below.
      CollectionImpl<LcRmSelectionTreeInterface>.CopyTo(this, array, index);
    }
    
    public void CopyTo(ICollection<LcRmSelectionTreeInterface> to)
    {
      CollectionImpl<LcRmSelectionTreeInterface>.CopyTo(this, to);
    }
    
    public void CopyTo(LcRmSelectionTreeInterface[] array, int arrayIndex)
    {
      CollectionImpl<LcRmSelectionTreeInterface>.CopyTo(this, array, arrayIndex);
    }
    
    public IEnumerator<LcRmSelectionTreeInterface> GetEnumerator()
    {
      // Enumeration starts only after RuntimeChecks has run on this list.
      NativeHandleImpl.RuntimeChecks(this, true);
      return new ListEnumerator<LcRmSelectionTreeInterface>(this);
    }
    
    public int Count
    {
      get 
      {
        // Count is not cached: every read makes a native Size call.
        return Size();
      }
    }
    
    int IList.IndexOf(object value)
    {
      LcRmSelectionTreeInterface item = value as LcRmSelectionTreeInterface;
      if ((item != null))
      {
        GC.KeepAlive(this);
        return IndexOf(item);
      }
      return -1;
    }
    
    public int IndexOf(LcRmSelectionTreeInterface item)
    {
      return SwigIndexOf(item);
    }
    
    bool ICollection<LcRmSelectionTreeInterface>.IsReadOnly
    {
      [return:MarshalAs(UnmanagedType.U1)]
      get
      {
        // Reported as true through ICollection, matching the mutators that all throw, while the
        // IsReadOnly override on the wrapper itself returns false.
        return true;
      }
    }
    
    bool ICollection.IsSynchronized
    {
      [return:MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    
    bool IList.IsFixedSize
    {
      [return:MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    
    object ICollection.SyncRoot
    {
      get 
      {
        if (m_syncRoot == null)
        {
          // CompareExchange installs the new object only if the field is still null, so concurrent
          // first callers all receive the same lock object and any extra instance is dropped.
          System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new Object(), null);
        }
        GC.KeepAlive(this);
        return m_syncRoot;
      }
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
    
    object IList.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        throw new System.NotSupportedException("Object is read-only");
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcRmSelectionTreeInterfaces(ref NativeHandleInit init) : base(ref init)
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcRmSelectionTreeInterfaces result = new LcRmSelectionTreeInterfaces(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return:MarshalAs(UnmanagedType.U1)]get
      {
        return false;
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    unsafe public static LcRmSelectionTreeInterfaces InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcRmSelectionTreeInterfaces* p_this = (global::LcRmSelectionTreeInterfaces*)(handleIn.ToPointer());
      // A null pointer produces null instead of a wrapper.
      if (p_this == null)
      {
        return null;
      }
      NativeHandleInit handleInit = new NativeHandleInit(p_this, ownership, parent);
      return (LcRmSelectionTreeInterfaces)InternalFactory(ref handleInit);
    }
    internal unsafe global::LcRmSelectionTreeInterfaces* GetNativePtr()
    {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcRmSelectionTreeInterfaces*)ptr;
    }
    unsafe internal int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int val;
      val = LcRmSelectionTreeInterfaces_Size(GetNativePtr());
      GC.KeepAlive(this);
      return val;
    }
    unsafe internal LcRmSelectionTreeInterface SwigGetItem(int i)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcRmSelectionTreeInterface* val;
      val = LcRmSelectionTreeInterfaces_SwigGetItem(GetNativePtr(), i);
      GC.KeepAlive(i);
      // Each item is wrapped with Exclusive ownership and this list as parent; a null native item
      // becomes a null wrapper through InternalCreator.
      return (Autodesk.Pelvotor.Roamer.Interop.LcRmSelectionTreeInterface.InternalCreator((IntPtr)(val), NativeHandleOwnership.Exclusive, this));
    }
    unsafe internal int SwigIndexOf(LcRmSelectionTreeInterface v)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcRmSelectionTreeInterfaces* this_ = GetNativePtr();
      // A disposed item is rejected before its pointer is read; null is allowed and passed on as a
      // null pointer, leaving the result to the native search.
      if (v != null && v.IsDisposed)
      {
        throw new ArgumentException("Argument 'v' has been Disposed", "v");
      }
      global::LcRmSelectionTreeInterface* v_mptr = null;
      if ((v != null))
      {
        v_mptr = (global::LcRmSelectionTreeInterface*)(void*)(NativeHandleImpl.GetHandle(v));
      }
      int val;
      val = LcRmSelectionTreeInterfaces_SwigIndexOf(this_, v_mptr);
      // Both the searched item and the list stay reachable until the native search returns.
      GC.KeepAlive(v);
      GC.KeepAlive(this);
      return val;
    }
  }
}
