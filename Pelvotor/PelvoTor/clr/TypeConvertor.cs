/*
 * Maps native LcUData type tags onto the same-named EDataType of either API version, and returns
 * whether the tag had a match.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
/// convert from native to API (IObject meta data) datatypes.
public class TypeConvertor
{

[return:MarshalAs(UnmanagedType.U1)]
public static bool Convert ( LcUData.Type input, ref api.v0600.EDataType output )
{
	// For example, eTYPE_TIME sets output to EDataType.eTYPE_TIME and returns true.
	switch (input) {
		case LcUData.Type.eTYPE_NONE: output = api.v0600.EDataType.eTYPE_NONE; break;
		case LcUData.Type.eTYPE_FLOAT: output = api.v0600.EDataType.eTYPE_FLOAT; break;
		case LcUData.Type.eTYPE_INT32: output = api.v0600.EDataType.eTYPE_INT32; break;
		case LcUData.Type.eTYPE_BOOLEAN: output = api.v0600.EDataType.eTYPE_BOOLEAN; break;
		case LcUData.Type.eTYPE_WIDESTRING: output = api.v0600.EDataType.eTYPE_WIDESTRING; break;
		case LcUData.Type.eTYPE_TIME: output = api.v0600.EDataType.eTYPE_TIME; break;
		case LcUData.Type.eTYPE_LINEAR_FLOAT: output = api.v0600.EDataType.eTYPE_LINEAR_FLOAT; break;
		case LcUData.Type.eTYPE_ANGULAR_FLOAT: output = api.v0600.EDataType.eTYPE_ANGULAR_FLOAT; break;
		case LcUData.Type.eTYPE_NAME: output = api.v0600.EDataType.eTYPE_NAME; break;
		// A tag with no case leaves output as the caller passed it and returns false, so the
		// caller's default survives.
		default: return false;
	}
	
	return true;
}



/// <summary>
/// Holds the same mapping into the v0000 enum; both switches must be kept in step when a tag is
/// added.
/// </summary>
[return:MarshalAs(UnmanagedType.U1)]
public static bool Convert ( LcUData.Type input, ref api.v0000.EDataType output )
{
	switch (input) {
		case LcUData.Type.eTYPE_NONE: output = api.v0000.EDataType.eTYPE_NONE; break;
		case LcUData.Type.eTYPE_FLOAT: output = api.v0000.EDataType.eTYPE_FLOAT; break;
		case LcUData.Type.eTYPE_INT32: output = api.v0000.EDataType.eTYPE_INT32; break;
		case LcUData.Type.eTYPE_BOOLEAN: output = api.v0000.EDataType.eTYPE_BOOLEAN; break;
		case LcUData.Type.eTYPE_WIDESTRING: output = api.v0000.EDataType.eTYPE_WIDESTRING; break;
		case LcUData.Type.eTYPE_TIME: output = api.v0000.EDataType.eTYPE_TIME; break;
		case LcUData.Type.eTYPE_LINEAR_FLOAT: output = api.v0000.EDataType.eTYPE_LINEAR_FLOAT; break;
		case LcUData.Type.eTYPE_ANGULAR_FLOAT: output = api.v0000.EDataType.eTYPE_ANGULAR_FLOAT; break;
		case LcUData.Type.eTYPE_NAME: output = api.v0000.EDataType.eTYPE_NAME; break;
		// As in the v0600 overload, an unmatched tag leaves output unchanged.
		default: return false;
	}

	return true;
}



}


}
