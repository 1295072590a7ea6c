/*
 * Declares the contract for adding and removing wrapped NWBase objects, and a delegate type that
 * builds a wrapper from a ValueType init.
 */
using System;
using System.Runtime.InteropServices;


namespace PelvoTor.clr
{

public interface IObjectManager
{
	void AddObject(NWBase @object);
	void RemoveObject(NWBase @object);
	
	bool AllowConstMethodCalls 
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get;
	}
}


// Used by nwi full class factory
internal delegate NWBase nwiFactoryDelegate (ValueType init);

}
