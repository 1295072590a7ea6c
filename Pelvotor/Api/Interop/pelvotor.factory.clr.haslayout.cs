/*
 * Wraps native grip-snap and coordinate-system objects in managed classes derived from
 * NativeHandle. Each class builds instances through a static InternalFactory, which runs the
 * protected constructor and then passes the new wrapper to NativeHandleImpl.GetOwnership.
 * GetNativePtr turns the stored handle back into a typed native pointer. Each instance method runs
 * NativeHandleImpl.RuntimeChecks, fetches that pointer, forwards to a Module1 function and keeps
 * the wrapper reachable until the call returns. LcFcGripSnapManager is reached through
 * GetInstance, and LcFcUCS adds name and temporary-flag access on top of ILcFcCoordTranslator.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// The snap type, in-snap flag and observer live in native state. Every getter and setter below
	/// goes through Module1 rather than through managed fields.
	/// </summary>
	public class LcFcGripSnapManager : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
		protected LcFcGripSnapManager(ref NativeHandleInit init) : base(ref init)
		{
		}
		/// <summary>
		/// The static new hides the base factory, so a handle created through this class gets a
		/// LcFcGripSnapManager wrapper rather than a plain NativeHandle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcFcGripSnapManager instance = new LcFcGripSnapManager(ref reserved);
			NativeHandleImpl.GetOwnership(instance);
			return instance;
		}
		/// <summary>
		/// Always false. The U1 attribute marshals the result as a single byte.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{return false;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static new unsafe LcFcGripSnapManager InternalCreator( IntPtr handleIn
    
		, NativeHandleOwnership ownership
		, NativeHandle parent
		)
		{
			// A zero handle gives null instead of a wrapper, so callers such as GetInstance can
			// receive null.
			if(handleIn == IntPtr.Zero)
			{
				return null;
			}
			var reserved = new NativeHandleInit(
				(void*)handleIn
				, ownership
				, parent
			);
			// This cast cannot fail, because this class's InternalFactory only ever constructs a
			// LcFcGripSnapManager.
			return (LcFcGripSnapManager)InternalFactory(ref reserved);
		}
		internal unsafe new global::LcFcGripSnapManager* GetNativePtr()
		{
			void* retval = (void*)NativeHandleImpl.GetHandle(this);
			// GC.KeepAlive holds the wrapper reachable until the handle has been read, so
			// collection cannot intervene between the lookup and its use.
			GC.KeepAlive(this);
			return (global::LcFcGripSnapManager*)retval;
		}
		public static unsafe LcFcGripSnapManager GetInstance()
		{
			// The native pointer is wrapped with Borrowed ownership and no parent. If
			// Module1._GetInstance returns zero, the result is null.
			return InternalCreator( ( IntPtr ) Module1._GetInstance()
			, NativeHandleOwnership.Borrowed
			, null /* Parent reference*/
			);
		}
		public unsafe void BeginGripSnap()
		{
			// The same check runs before every native call in this class. The false argument is
			// passed unchanged in all of them.
			NativeHandleImpl.RuntimeChecks( this , false );
			Module1._BeginGripSnap( GetNativePtr());
			GC.KeepAlive(this);
		}
		public unsafe void EndGripSnap()
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			Module1._EndGripSnap( GetNativePtr());
			GC.KeepAlive(this);
		}
		public unsafe LcFcGripSnapManagerGripSnapType GetGripSnapType()
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			var retval = Module1._GetGripSnapType( GetNativePtr());
			GC.KeepAlive(this);
			return (LcFcGripSnapManagerGripSnapType)retval;
		}
		public unsafe void SetGripSnapType(
			Autodesk.Pelvotor.Api.Interop.LcFcGripSnapManagerGripSnapType snapType
		)
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			// The enum is converted by its underlying value with no range check, so an undefined
			// value such as (LcFcGripSnapManagerGripSnapType)99 reaches native code as 99.
			var __snapType = ( global::LcFcGripSnapManager.GripSnapType ) snapType;
			Module1._SetGripSnapType( GetNativePtr(), __snapType);
			GC.KeepAlive(snapType);
			GC.KeepAlive(this);
		}
		public unsafe void SetObserver(
			LcFcGripSnapObserver observer
		)
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			var __this = GetNativePtr();
			// A disposed observer is rejected before its handle is read. A null observer is
			// allowed and is sent as a null native pointer.
			if(observer!=null && observer.IsDisposed)
			{
				throw new ArgumentException("Argument 'observer' has been Disposed","observer");
			}
			global::LcFcGripSnapObserver* __observer = (global::LcFcGripSnapObserver*)0;
			if(observer != null)
			{
				__observer = (global::LcFcGripSnapObserver*)NativeHandleImpl.GetHandle(observer);
			}
			Module1._SetObserver( __this, __observer);
			// Both the observer and this wrapper stay reachable until _SetObserver has returned.
			GC.KeepAlive(observer);
			GC.KeepAlive(this);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsObserverSetted()
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			var retval = Module1._IsObserverSetted( GetNativePtr());
			GC.KeepAlive(this);
			return retval;
		}
		/// <summary>
		/// The flag and both coordinates are passed to native code unchanged, with no validation on
		/// the managed side.
		/// </summary>
		public unsafe void InvokeGUI(
			[MarshalAs(UnmanagedType.U1)] Boolean /* bool */ isPointSnap
			, System.Int32 /* int */ x
			, System.Int32 /* int */ y
		)
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			Module1._InvokeGUI( GetNativePtr(), isPointSnap, x, y);
			GC.KeepAlive(isPointSnap);
			GC.KeepAlive(x);
			GC.KeepAlive(y);
			GC.KeepAlive(this);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsInGripSnap()
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			var retval = Module1._IsInGripSnap( GetNativePtr());
			GC.KeepAlive(this);
			return retval;
		}
		/// <summary>
		/// This writes the native in-snap flag directly, and IsInGripSnap reads it back.
		/// </summary>
		public unsafe void SetIsInGripSnap(
			[MarshalAs(UnmanagedType.U1)] Boolean /* bool */ isInSnap
		)
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			Module1._SetIsInGripSnap( GetNativePtr(), isInSnap);
			GC.KeepAlive(isInSnap);
			GC.KeepAlive(this);
		}
		public unsafe void ResetGripSnapProps()
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			Module1._ResetGripSnapProps( GetNativePtr());
			GC.KeepAlive(this);
		}
	}
	/// <summary>
	/// An abstract interface for coordinate system translation.
	/// </summary>
	public class ILcFcCoordTranslator : NativeHandle
	{
		/// <summary>
		/// Protected so that derived wrappers such as LcFcUCS can chain to it through base(ref
		/// init).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
		protected ILcFcCoordTranslator(ref NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			ILcFcCoordTranslator instance = new ILcFcCoordTranslator(ref reserved);
			NativeHandleImpl.GetOwnership(instance);
			return instance;
		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{return false;}
		}
		/// <summary>
		/// LcFcUCS hides this method with its own version that returns a LcFcUCS pointer over the
		/// same handle.
		/// </summary>
		internal unsafe new global::ILcFcCoordTranslator* GetNativePtr()
		{
			void* retval = (void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::ILcFcCoordTranslator*)retval;
		}
	}
	/// <summary>
	/// This class represents a user coordinate system.
	/// </summary>
	public class LcFcUCS : ILcFcCoordTranslator
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
		protected LcFcUCS(ref NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// This follows the same factory pattern, so a handle created here gets a LcFcUCS
			// wrapper. That wrapper also works wherever an ILcFcCoordTranslator is expected.
			LcFcUCS instance = new LcFcUCS(ref reserved);
			NativeHandleImpl.GetOwnership(instance);
			return instance;
		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{return false;}
		}
		internal unsafe new global::LcFcUCS* GetNativePtr()
		{
			void* retval = (void*)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcFcUCS*)retval;
		}
		/// <summary>
		/// Retrieves the user coordinate system (UCS) name.
		/// </summary>
		/// <returns>The user coordinate system (UCS) name.</returns>
		public unsafe string GetName() 
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			// The managed string is built from the native pointer before the wrapper is released,
			// so the returned value does not depend on the native buffer afterwards.
			string retval = new string(Module1._GetName( GetNativePtr()));
			GC.KeepAlive(this);
			return retval;
		}
		/// <summary>
		/// Determines if user coordinate system  (UCS) is temporary or not.
		/// </summary>
		/// <returns>True if user coordinate system (UCS) is temporary.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsTemp() 
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			var retval = Module1._IsTemp( GetNativePtr());
			GC.KeepAlive(this);
			return retval;
		}
		/// <summary>
		/// Sets if user coordinate system is temporary or not.
		/// </summary>
		/// <param name="bTemp">If true then UCS will be temporary.</param>
		public unsafe void SetTemp(
			[MarshalAs(UnmanagedType.U1)] Boolean /* bool */ bTemp
		)
		{
			NativeHandleImpl.RuntimeChecks( this , false );
			// The flag is forwarded as a one-byte bool to native code. IsTemp reads the same
			// native state.
			Module1._SetTemp( GetNativePtr(), bTemp);
			GC.KeepAlive(bTemp);
			GC.KeepAlive(this);
		}
	}
}
