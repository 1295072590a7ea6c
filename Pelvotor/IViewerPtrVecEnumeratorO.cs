/*
 * Walks a native viewer vector by index for the v0000 API. The position starts at -1, MoveNext
 * advances it and then checks it against Size(), and Current reads ItemAt at that position without
 * caching, so the owner is asked again on each read.
 */
using System;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;

using m = PelvoTor.api.v0000; // != v0600
using i = PelvoTor.clr; // interface

#pragma warning disable 1591

internal class IViewerPtrVecEnumeratorO : MarshalByRefObject, IEnumerator<m.IViewer>
{
	private i.LcOwViewerPtrVec m_owner;
	private int m_ndx;



public IViewerPtrVecEnumeratorO(i.LcOwViewerPtrVec owner)
{
	m_owner = owner;
	// -1 marks the place before the first item; the first MoveNext makes it 0.
	m_ndx = -1;
}



[return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public virtual bool MoveNext()
{
	m_ndx++;
	// Size() is asked on each call rather than stored. With an empty owner the first call returns
	// false.
	return m_ndx < m_owner.Size();
}


public virtual void Reset()
{
	m_ndx = -1;
}


public virtual m.IViewer Current {
	get {
		// Meaningful only after MoveNext has returned true; the index goes to ItemAt unchecked.
		return m_owner.ItemAt(m_ndx);
	}
}



object System.Collections.IEnumerator.Current {
	get { return Current; }
}


/// <summary>
/// Nothing is held to release; Dispose exists to satisfy IEnumerator&lt;T&gt;.
/// </summary>
protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
{
}


public void Dispose()
{
	this.Dispose(true);
	GC.SuppressFinalize(this);
}
}
#pragma warning restore 1591
