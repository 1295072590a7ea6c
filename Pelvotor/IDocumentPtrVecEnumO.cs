/*
 * Lets a native document vector owner be walked with foreach as v0000 documents: each call to
 * GetEnumerator hands the same owner to a new IDocumentPtrVecEnumeratorO, so separate loops keep
 * separate positions.
 */
using System;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;
using m = PelvoTor.api.v0000; // != v0600
using i = PelvoTor.clr; // interface


#pragma warning disable 1591
internal class IDocumentPtrVecEnumO : MarshalByRefObject, IEnumerable<m.IDocument>
{
	private i.LcOwDocumentPtrVec m_owner;


public IDocumentPtrVecEnumO(i.LcOwDocumentPtrVec owner)
{
	m_owner = owner;
}


public virtual IEnumerator<m.IDocument> GetEnumerator()
{
	return new IDocumentPtrVecEnumeratorO (m_owner);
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
