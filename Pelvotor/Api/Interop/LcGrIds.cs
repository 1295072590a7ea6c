namespace Autodesk.Pelvotor.Api.Interop
{
	using System;
	using Autodesk.Pelvotor.Internal.ApiImplementation;

	// The identifiers of LcGrUriDesc: native GUIDs read (and, for a URI, written) through the handle.
	public partial class LcGrUriDesc
	{
		private unsafe Guid GetProjectId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrUriDescGetProjectId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe void SetProjectId(Guid value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrUriDescSetProjectId(GetNativePtr(), value);
			GC.KeepAlive(this);
		}

		private unsafe Guid GetResourceId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrUriDescGetResourceId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe void SetResourceId(Guid value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrUriDescSetResourceId(GetNativePtr(), value);
			GC.KeepAlive(this);
		}

		private unsafe Guid GetVersionId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrUriDescGetVersionId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe void SetVersionId(Guid value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrUriDescSetVersionId(GetNativePtr(), value);
			GC.KeepAlive(this);
		}

		private unsafe Guid GetParentId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrUriDescGetParentId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe void SetParentId(Guid value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrUriDescSetParentId(GetNativePtr(), value);
			GC.KeepAlive(this);
		}

		private unsafe void SetAccountId(string value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrUriDescSetAccountId(GetNativePtr(), value);
			GC.KeepAlive(this);
		}
	}

	// The identifiers of LcGrFileDesc: native GUIDs read (and, for a URI, written) through the handle.
	public partial class LcGrFileDesc
	{
		private unsafe Guid GetId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrFileDescGetId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe Guid GetProjectId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrFileDescGetProjectId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe Guid GetParentId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrFileDescGetParentId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe Guid GetVersionId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrFileDescGetVersionId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe LcGrUriDesc GetUriDesc()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The URI is a member of the native object, so its wrapper keeps this one alive.
			return LcGrUriDesc.InternalCreator((IntPtr)global::NativeMethods.LcGrFileDescGetUriDesc(GetNativePtr()), NativeHandleOwnership.NotOwned, this);
		}
	}

	// The identifiers of LcGrProjectDesc: native GUIDs read (and, for a URI, written) through the handle.
	public partial class LcGrProjectDesc
	{
		private unsafe Guid GetId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrProjectDescGetId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}
	}

	// The identifiers of LcGrAggregateDef: native GUIDs read (and, for a URI, written) through the handle.
	public partial class LcGrAggregateDef
	{
		private unsafe LcGrUriDesc GetIds()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			// The URI is a member of the native object, so its wrapper keeps this one alive.
			return LcGrUriDesc.InternalCreator((IntPtr)global::NativeMethods.LcGrAggregateDefGetIds(GetNativePtr()), NativeHandleOwnership.NotOwned, this);
		}
	}

	// The identifiers of LcGrAccountDesc: native GUIDs read (and, for a URI, written) through the handle.
	public partial class LcGrAccountDesc
	{
		private unsafe Guid GetGuid()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrAccountDescGetGuid(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}
	}

	// The identifiers of LcGrChangeDesc: native GUIDs read (and, for a URI, written) through the handle.
	public partial class LcGrChangeDesc
	{
		private unsafe Guid GetGuidId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrChangeDescGetGuidId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe Guid GetParentId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrChangeDescGetParentId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		private unsafe Guid GetProjectId()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			Guid result = global::NativeMethods.LcGrChangeDescGetProjectId(GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}
	}

	public partial class LcGrInterface
	{
		// Replaces the native singleton (null clears it).
		private static unsafe void SetInstance(LcGrInterface value)
		{
			global::NativeMethods.LcGrInterfaceSetInstance(value == null ? null : value.GetNativePtr());
			GC.KeepAlive(value);
		}
	}
}
