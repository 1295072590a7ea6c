/*
 * Lets a native viewer vector owner be walked with foreach as v0600 viewers: each call to
 * GetEnumerator hands the same owner to a new IViewerPtrVecEnumerator, so separate loops keep
 * separate positions.
 */
using System;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;

using m = PelvoTor.api.v0600; // == v0600
using i = PelvoTor.clr; // interface


#pragma warning disable 1591
internal class IViewerPtrVecEnum : MarshalByRefObject, IEnumerable<m.IViewer>
{
	private i.LcOwViewerPtrVec m_owner;


public IViewerPtrVecEnum(i.LcOwViewerPtrVec owner)
{
	m_owner = owner;
}


public virtual IEnumerator<m.IViewer> GetEnumerator()
{
	return new IViewerPtrVecEnumerator (m_owner);
}


/// <summary>
/// Both non-generic paths end in the generic GetEnumerator, so an override there changes all three.
/// </summary>
public virtual IEnumerator GetEnumeratorNonGeneric()
{
	return GetEnumerator();
}


System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
{
	return this.GetEnumeratorNonGeneric();
}

}


#pragma warning restore 1591
