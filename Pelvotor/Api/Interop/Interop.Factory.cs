using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#region Classes

	/// <summary>
	/// The Autodesk.Pelvotor.Api.Interop.LcFcGridPlaneManager type.
	/// </summary>
	public class LcFcGridPlaneManager : NativeHandle
	{
		/// <summary>
		/// Protected constructor that initializes a instance from given
		/// NativeHandleInit structure.
		/// </summary>
		/// <param name="init">A NativeHandleInit structure instance.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcFcGridPlaneManager(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		/// <summary>
		/// Instance factory method.
		/// </summary>
		/// <param name="reserved">A NativeHandleInit structure instance.</param>
		/// <returns>A new instance of Autodesk.Pelvotor.Api.Interop.LcFcGridPlaneManager type.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// NativeHandleInit init;
		/// init.Handle = hpointer;
		/// init.Ownership = ownership;
		/// init.Parent = null;
		/// 
		/// LcFcGridPlaneManager x = LcFcGridPlaneManager.InternalFactory(init);
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var h = new LcFcGridPlaneManager(ref reserved);
			NativeHandleImpl.GetOwnership(h);     // Ask impl library if there is ownership list for this class
			return h;
		}

		/// <summary>
		/// Returns true if this LcFcGridPlaneManager instance is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{ 
				return false; 
			}
		}

		/// <summary>
		/// Create a C# instance from a native instance pointer.
		/// </summary>
		/// <param name="handleIn">C++ instance pointer.</param>
		/// <param name="ownership">Ownership indicator.</param>
		/// <param name="parent">Parent reference.</param>
		/// <returns>A valid instance or null if handleIn is zero.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe new LcFcGridPlaneManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A zero handle maps to a null pointer, and this method then returns null rather than
			// a wrapper around an invalid address.
			global::LcFcGridPlaneManager* p = (global::LcFcGridPlaneManager*)handleIn.ToPointer();
			if (p == null)
			{
				return null;
			}
			// Ownership and parent are passed through unchanged; this method adds no policy of its
			// own.
			NativeHandleInit init = new NativeHandleInit((void*)p, ownership, parent);
			return (LcFcGridPlaneManager)InternalFactory(ref init);
		}

		internal unsafe global::LcFcGridPlaneManager* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			// Keeps this wrapper reachable until the handle has been read, so a finalizer cannot
			// release the native object while its address is being taken.
			GC.KeepAlive(this);
			return (global::LcFcGridPlaneManager*)handle.ToPointer();
		}

		/// <summary>
		/// Get the LcFcGridPlaneManager singleton instance.
		/// </summary>
		/// <returns>A LcFcGridPlaneManager.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = LcFcGridPlaneManager.GetInstance();
		/// </code>
		/// </example>
		public static unsafe LcFcGridPlaneManager GetInstance()
		{
			// Passes no parent, so the wrapper depends on no other handle. A zero pointer from the
			// native side yields null here, not an exception, so callers should check the result.
			return (LcFcGridPlaneManager)LcFcGridPlaneManager.InternalCreator(new IntPtr(global::NativeMethods.LcFcGridPlaneManager_GetInstance()), NativeHandleOwnership.Owner, null);

		}

		/// <summary>
		/// Flip the translation mode.
		/// </summary>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// x.ChangeTranslateMode();
		/// </code>
		/// </example>
		public unsafe void ChangeTranslateMode()
		{
			// The runtime check runs before the native pointer is fetched or used, so every
			// instance method validates the wrapper before any native call.
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcFcGridPlaneManager_ChangeTranslateMode(this.GetNativePtr());
			// Keeps the wrapper reachable until the native call returns. Without it the GC could
			// collect this object once GetNativePtr has returned, and a finalizer could release
			// the native object mid-call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Query if we are now in translate grid mode.
		/// </summary>
		/// <returns>A Boolean.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// bool okay = x.IsTranslatingGrid();
		/// </code>
		/// </example>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsTranslatingGrid()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// The return value is marshalled as a one-byte bool, matching the U1 attribute on the
			// method.
			bool ret = global::NativeMethods.LcFcGridPlaneManager_IsTranslatingGrid(this.GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Query if we are now in edit grid plane mode.
		/// </summary>
		/// <returns>A Boolean.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// bool okay = x.IsEditPlane();
		/// </code>
		/// </example>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsEditPlane()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool ret = global::NativeMethods.LcFcGridPlaneManager_IsEditPlane(this.GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Determines if we can should or shouldn't create UCS based on user observation.
		/// </summary>
		/// <param name="bCreate">A Boolean to set.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// x.SetCreateUCS(value);
		/// </code>
		/// </example>
		public unsafe void SetCreateUCS(
			[MarshalAs(UnmanagedType.U1)]
			bool bCreate)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcFcGridPlaneManager_SetCreateUCS(this.GetNativePtr(), bCreate);
			// bCreate is a value type, so this call boxes a copy and keeps no native object alive.
			// Only the KeepAlive on this affects lifetime.
			GC.KeepAlive(bCreate);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Is creating ucs now.
		/// </summary>
		/// <returns>A Boolean.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// bool okay = x.IsCreatingUCS();
		/// </code>
		/// </example>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsCreatingUCS()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool ret = global::NativeMethods.LcFcGridPlaneManager_IsCreatingUCS(this.GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// The current grid.
		/// </summary>
		/// <returns>An Autodesk.Pelvotor.Api.Interop.LcFcGridPlane.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// LcFcGridPlane home = x.GetHomeGridPlane();
		/// </code>
		/// </example>
		public unsafe LcFcGridPlane GetHomeGridPlane()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Records this manager as the parent of the returned plane. A zero pointer from native
			// code yields null.
			return (LcFcGridPlane)LcFcGridPlane.InternalCreator(new IntPtr(global::NativeMethods.LcFcGridPlaneManager_GetHomeGridPlane(this.GetNativePtr())), NativeHandleOwnership.Owner, this);
		}

		/// <summary>
		/// The current working grid. Not used.
		/// </summary>
		/// <returns>An Autodesk.Pelvotor.Api.Interop.LcFcGridPlane.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// LcFcGridPlane oldForNoGood = x.EditHomeGridPlane();
		/// </code>
		/// </example>
		public unsafe LcFcGridPlane EditHomeGridPlane()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Same construction as GetHomeGridPlane but through the native edit accessor. It also
			// returns null when the native side returns zero.
			return (LcFcGridPlane)LcFcGridPlane.InternalCreator(new IntPtr(global::NativeMethods.LcFcGridPlaneManager_EditHomeGridPlane(this.GetNativePtr())), NativeHandleOwnership.Owner, this);
		}

		/// <summary>
		/// Determine if there is currently a valid grid plan or UCS in the file.
		/// </summary>
		/// <returns>A Boolean.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// bool okay = x.hasValidGrid();
		/// </code>
		/// </example>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool hasValidGrid()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool ret = global::NativeMethods.LcFcGridPlaneManager_HasValidGrid(this.GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Resets the swing view's drawing grid to origin based on user observations.
		/// </summary>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// x.ResetGridProps();
		/// </code>
		/// </example>
		public unsafe void ResetGridProps()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// The parameterless overload always passes false for bFromOptionsEditor.
			global::NativeMethods.LcFcGridPlaneManager_ResetGridProps(this.GetNativePtr(), false);
			GC.KeepAlive(this);
		}
		/// <inheritdoc cref="ResetGridProps()"/>
		public unsafe void ResetGridProps(
			[MarshalAs(UnmanagedType.U1)]
			bool bFromOptionsEditor)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Passes the caller's flag through unchanged. The overload without a flag fixes it at
			// false.
			global::NativeMethods.LcFcGridPlaneManager_ResetGridProps(this.GetNativePtr(), bFromOptionsEditor);
			GC.KeepAlive(bFromOptionsEditor);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Move the grid plane along the view direction to where the edit plane is.
		/// </summary>
		/// <param name="edit_plane">A Boolean.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager x = ...;
		/// x.ResetEditPlane(value);
		/// </code>
		/// </example>
		public unsafe void ResetEditPlane(
			[MarshalAs(UnmanagedType.U1)]
			bool edit_plane)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// edit_plane is marshalled as a single byte through the U1 attribute on the parameter.
			global::NativeMethods.LcFcGridPlaneManager_ResetEditPlane(this.GetNativePtr(), edit_plane);
			GC.KeepAlive(edit_plane);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the partition linear unit. Deprecated.
		/// </summary>
		/// <returns>A Units.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// Units okay = LcFcGridPlaneManager.GetPartitionLinearUnit();
		/// </code>
		/// </example>
		public static Units GetPartitionLinearUnit()
		{
			// Static, so there is no instance to check or keep alive. The native integer is cast
			// straight to Units, and no range check is made here.
			return (Units)global::NativeMethods.LcFcGridPlaneManager_GetPartitionLinearUnit();
		}

		/// <summary>
		/// Gets the application linear unit. Deprecated.
		/// </summary>
		/// <returns>A Units.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// Units okay = LcFcGridPlaneManager.GetApplicationLinearUnit();
		/// </code>
		/// </example>
		public static Units GetApplicationLinearUnit()
		{
			// Like GetPartitionLinearUnit, the raw native value becomes a Units member with no
			// validation.
			return (Units)global::NativeMethods.LcFcGridPlaneManager_GetApplicationLinearUnit();
		}

		/// <summary>
		/// Convert a point.
		/// </summary>
		/// <param name="beforePt1">A Point3D.</param>
		/// <param name="beforePt2">A Point3D.</param>
		/// <param name="afterPt1">A Point3D.</param>
		/// <param name="afterPt2">A Point3D.</param>
		/// <param name="beforeType">An Autodesk.Pelvotor.Api.Units.</param>
		/// <param name="afterType">An Autodesk.Pelvotor.Api.Units.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// Point3D beforePt1 = new Point3D();
		/// Point3D beforePt2 = new Point3D();
		/// Point3D afterPt1 = new Point3D();
		/// Point3D afterPt2 = new Point3D();
		/// Units beforeType = ...;
		/// Units afterType = ...;
		/// LcFcGridPlaneManager.Convert(beforePt1, beforePt2, afterPt1, afterPt2, beforeType, afterType);
		/// </code>
		/// </example>
		public static unsafe void Convert(Point3D beforePt1, Point3D beforePt2, Point3D afterPt1
			, Point3D afterPt2, Units beforeType, Units afterType)
		{
			// Each point is checked for null and then for disposal before the next point is looked
			// at. The first bad argument in parameter order is the one reported.
			if (null == beforePt1)
				throw new ArgumentNullException("beforePt1", "Argument 'beforePt1' is null");
			if (beforePt1 != null && beforePt1.IsDisposed)
				throw new System.ArgumentException("Argument 'beforePt1' has been Disposed", "beforePt1");
			if (null == beforePt2)
				throw new ArgumentNullException("beforePt2", "Argument 'beforePt2' is null");
			if (beforePt2 != null && beforePt2.IsDisposed)
				throw new System.ArgumentException("Argument 'beforePt2' has been Disposed", "beforePt2");
			if (null == afterPt1)
				throw new ArgumentNullException("afterPt1", "Argument 'afterPt1' is null");
			if (afterPt1 != null && afterPt1.IsDisposed)
				throw new System.ArgumentException("Argument 'afterPt1' has been Disposed", "afterPt1");
			if (null == afterPt2)
				throw new ArgumentNullException("afterPt2", "Argument 'afterPt2' is null");
			if (afterPt2 != null && afterPt2.IsDisposed)
				throw new System.ArgumentException("Argument 'afterPt2' has been Disposed", "afterPt2");

			// The handles are read only after all four checks pass, so no native pointer is taken
			// from a null or disposed point.
			global::LcLPos3f* pbeforePt1 = (global::LcLPos3f*)NativeHandleImpl.GetHandle(beforePt1).ToPointer();
			global::LcLPos3f* pbeforePt2 = (global::LcLPos3f*)NativeHandleImpl.GetHandle(beforePt2).ToPointer();
			global::LcLPos3f* pafterPt1 = (global::LcLPos3f*)NativeHandleImpl.GetHandle(afterPt1).ToPointer();
			global::LcLPos3f* pafterPt2 = (global::LcLPos3f*)NativeHandleImpl.GetHandle(afterPt2).ToPointer();
			// All four points go to native code as raw LcLPos3f pointers. beforeType and afterType
			// are passed as the managed Units values.
			global::NativeMethods.LcFcGridPlaneManager_Convert(pbeforePt1, pbeforePt2, pafterPt1, pafterPt2, beforeType, afterType);
			// Keeps every point wrapper alive until the native call has returned, because only raw
			// pointers into them were handed over.
			GC.KeepAlive(beforePt1);
			GC.KeepAlive(beforePt2);
			GC.KeepAlive(afterPt1);
			GC.KeepAlive(afterPt2);
			// Units values are value types, so these calls keep nothing alive.
			GC.KeepAlive(beforeType);
			GC.KeepAlive(afterType);
		}

		/// <summary>
		/// Requests the redraw.
		/// </summary>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGridPlaneManager.RequestRedraw();
		/// </code>
		/// </example>
		public static void RequestRedraw()
		{
			// Static and takes no handle, so no runtime check or KeepAlive is needed.
			global::NativeMethods.LcFcGridPlaneManager_RequestRedraw();
		}
	}

	/// <summary>
	/// The Autodesk.Pelvotor.Api.Interop.LcFcGroundToolObserver type.
	/// </summary>
	public class LcFcGroundToolObserver : NativeHandle
	{
		/// <summary>
		/// Protected constructor that initializes a instance from given
		/// NativeHandleInit structure.
		/// </summary>
		/// <param name="init">A NativeHandleInit structure instance.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcFcGroundToolObserver(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		/// <summary>
		/// Instance factory method.
		/// </summary>
		/// <param name="reserved">A NativeHandleInit structure instance.</param>
		/// <returns>A new instance of Autodesk.Pelvotor.Api.Interop.LcFcGroundToolObserver type.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// NativeHandleInit init;
		/// init.Handle = hpointer;
		/// init.Ownership = ownership;
		/// init.Parent = null;
		/// 
		/// LcFcGroundToolObserver x = LcFcGroundToolObserver.InternalFactory(init);
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// Unlike the other wrappers in this file, this type exposes no InternalCreator or
			// native methods. Instances come only through InternalFactory.
			var h = new LcFcGroundToolObserver(ref reserved);
			NativeHandleImpl.GetOwnership(h);     // Ask impl library if there is ownership list for this class
			return h;
		}

		/// <summary>
		/// Returns true if this LcFcGroundToolObserver instance is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{ 
				return false; 
			}
		}

		/// <summary>
		/// Used by SetObserver to obtain the native observer pointer.
		/// </summary>
		internal unsafe global::LcFcGroundToolObserver* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcFcGroundToolObserver*)handle.ToPointer();
		}
	}

	/// <summary>
	/// The Autodesk.Pelvotor.Api.Interop.LcFcGroundCommandManager type.
	/// </summary>
	public class LcFcGroundCommandManager : NativeHandle
	{
		/// <summary>
		/// Protected constructor that initializes a instance from given
		/// NativeHandleInit structure.
		/// </summary>
		/// <param name="init">A NativeHandleInit structure instance.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcFcGroundCommandManager(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		/// <summary>
		/// Instance factory method.
		/// </summary>
		/// <param name="reserved">A NativeHandleInit structure instance.</param>
		/// <returns>A new instance of Autodesk.Pelvotor.Api.Interop.LcFcGroundCommandManager type.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// NativeHandleInit init;
		/// init.Handle = hpointer;
		/// init.Ownership = ownership;
		/// init.Parent = null;
		/// 
		/// LcFcGroundCommandManager x = LcFcGroundCommandManager.InternalFactory(init);
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var h = new LcFcGroundCommandManager(ref reserved);
			NativeHandleImpl.GetOwnership(h);     // Ask impl library if there is ownership list for this class
			return h;
		}

		/// <summary>
		/// Returns true if this LcFcGroundCommandManager instance is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{ 
				return false; 
			}
		}

		/// <summary>
		/// Create a C# instance from a native instance pointer.
		/// </summary>
		/// <param name="handleIn">C++ instance pointer.</param>
		/// <param name="ownership">Ownership indicator.</param>
		/// <param name="parent">Parent reference.</param>
		/// <returns>A valid instance or null if handleIn is zero.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe new LcFcGroundCommandManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcFcGroundCommandManager* p = (global::LcFcGroundCommandManager*)handleIn.ToPointer();
			if (p == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)p, ownership, parent);
			return (LcFcGroundCommandManager)InternalFactory(ref init);
		}

		internal unsafe global::LcFcGroundCommandManager* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcFcGroundCommandManager*)handle.ToPointer();
		}

		/// <summary>
		/// Get instance of LcFcGroundCommandManager.
		/// </summary>
		/// <returns>A LcFcGroundCommandManager.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = LcFcGroundCommandManager.GetInstance();
		/// </code>
		/// </example>
		public static unsafe LcFcGroundCommandManager GetInstance()
		{
			// The singleton is wrapped with Owner ownership and no parent. It is null if the
			// native accessor returns zero.
			return (LcFcGroundCommandManager)LcFcGroundCommandManager.InternalCreator(new IntPtr(global::NativeMethods.LcFcGroundCommandManager_GetInstance()), NativeHandleOwnership.Owner, null);

		}

		/// <summary>
		/// BeginGroundCommand.
		/// </summary>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// x.BeginGroundCommand();
		/// </code>
		/// </example>
		public unsafe void BeginGroundCommand()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Begin and end are separate native calls. This wrapper does not pair them or track
			// nesting.
			global::NativeMethods.LcFcGroundCommandManager_BeginGroundCommand(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		/// <summary>
		/// EndGroundCommand.
		/// </summary>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// x.EndGroundCommand();
		/// </code>
		/// </example>
		public unsafe void EndGroundCommand()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcFcGroundCommandManager_EndGroundCommand(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets the ground command type.
		/// </summary>
		/// <returns>An Autodesk.Pelvotor.Api.Interop.LcFcGroundCommandManagerGroundCommandType.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// LcFcGroundCommandManagerGroundCommandType flow = x.GetGroundCommandType();
		/// </code>
		/// </example>
		public unsafe LcFcGroundCommandManagerGroundCommandType GetGroundCommandType()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// The native enum comes back as its own type and is cast to the managed enum. This
			// relies on both enums sharing the same numeric values.
			global::LcFcGroundCommandManager.GroundCommandType ret = global::NativeMethods.LcFcGroundCommandManager_GetGroundCommandType(this.GetNativePtr());
			GC.KeepAlive(this);
			return (LcFcGroundCommandManagerGroundCommandType)ret;
		}

		/// <summary>
		/// Sets the ground command type.
		/// </summary>
		/// <param name="currentCommandType">An Autodesk.Pelvotor.Api.Interop.LcFcGroundCommandManagerGroundCommandType to set.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// x.SetGroundCommandType(value);
		/// </code>
		/// </example>
		public unsafe void SetGroundCommandType(
			LcFcGroundCommandManagerGroundCommandType currentCommandType)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// The managed enum is cast to the native enum with no range check. A value outside the
			// defined members reaches native code unchanged.
			global::NativeMethods.LcFcGroundCommandManager_SetGroundCommandType(this.GetNativePtr(), (global::LcFcGroundCommandManager.GroundCommandType) currentCommandType);
			GC.KeepAlive(currentCommandType);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sets the observer.
		/// </summary>
		/// <param name="observer">An Autodesk.Pelvotor.Api.Interop.LcFcGroundToolObserver to set.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// LcFcGroundToolObserver observer = ...;
		/// x.SetObserver(observer);
		/// </code>
		/// </example>
		public unsafe void SetObserver(
			LcFcGroundToolObserver observer)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// The native pointer of this manager is read before the observer is validated, so a
			// bad manager is reported ahead of a bad observer.
			global::LcFcGroundCommandManager* pthis = this.GetNativePtr();
			// Null is accepted and only a disposed observer is rejected.
			if (observer != null && observer.IsDisposed)
				throw new System.ArgumentException("Argument 'observer' has been Disposed", "observer");
			// Defaults to a null native pointer, so passing null hands native code no observer.
			global::LcFcGroundToolObserver* pobserver = (global::LcFcGroundToolObserver*)0;
			if (observer != (NativeHandle) null)
			{
				pobserver = (global::LcFcGroundToolObserver*)NativeHandleImpl.GetHandle(observer).ToPointer();
			}
			// Only the raw observer pointer crosses to native code. The managed observer object is
			// not stored by this method.
			global::NativeMethods.LcFcGroundCommandManager_SetObserver(pthis, pobserver);
			// Keeps the observer wrapper alive until the native call returns. A null observer
			// makes this a no-op.
			GC.KeepAlive(observer);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Are we setted observer now.
		/// </summary>
		/// <returns>A Boolean.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// bool okay = x.IsObserverSetted();
		/// </code>
		/// </example>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsObserverSetted()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool ret = global::NativeMethods.LcFcGroundCommandManager_IsObserverSetted(this.GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Invoke GUI.
		/// </summary>
		/// <param name="x">An Int32.</param>
		/// <param name="y">An Int32.</param>
		/// <param name="inverseImageIndex">An Int32.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// x.InvokeGUI(x, y, inverseImageIndex);
		/// </code>
		/// </example>
		public unsafe void InvokeGUI(
			int x, 
			int y, 
			int inverseImageIndex)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// x, y and inverseImageIndex are passed as plain Int32 values with no range checks
			// here.
			global::NativeMethods.LcFcGroundCommandManager_InvokeGUI(this.GetNativePtr(), x, y, inverseImageIndex);
			// These are value types, so these calls keep nothing alive. Only the KeepAlive on this
			// matters for lifetime.
			GC.KeepAlive(x);
			GC.KeepAlive(y);
			GC.KeepAlive(inverseImageIndex);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// True if this instance is in ground command.
		/// </summary>
		/// <returns>A Boolean.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// bool okay = x.IsInGroundCommand();
		/// </code>
		/// </example>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsInGroundCommand()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool ret = global::NativeMethods.LcFcGroundCommandManager_IsInGroundCommand(this.GetNativePtr());
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Sets the is in ground command.
		/// </summary>
		/// <param name="isInGroundCommand">A Boolean to set.</param>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// LcFcGroundCommandManager x = ...;
		/// x.SetIsInGroundCommand(value);
		/// </code>
		/// </example>
		public unsafe void SetIsInGroundCommand(
			[MarshalAs(UnmanagedType.U1)]
			bool isInGroundCommand)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// Sets the flag that IsInGroundCommand reads back. It is independent of
			// BeginGroundCommand and EndGroundCommand in this wrapper.
			global::NativeMethods.LcFcGroundCommandManager_SetIsInGroundCommand(this.GetNativePtr(), isInGroundCommand);
			GC.KeepAlive(isInGroundCommand);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// The Autodesk.Pelvotor.Api.Interop.LcFcFactoryNamedHelpIds type.
	/// </summary>
	public class LcFcFactoryNamedHelpIds : NativeHandle
	{
		/// <summary>
		/// Protected constructor that initializes a instance from given
		/// NativeHandleInit structure.
		/// </summary>
		/// <param name="init">A NativeHandleInit structure instance.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcFcFactoryNamedHelpIds(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		/// <summary>
		/// Instance factory method.
		/// </summary>
		/// <param name="reserved">A NativeHandleInit structure instance.</param>
		/// <returns>A new instance of Autodesk.Pelvotor.Api.Interop.LcFcFactoryNamedHelpIds type.</returns>
		/// <example>
		/// <para>Using C#:</para>
		/// <code>
		/// NativeHandleInit init;
		/// init.Handle = hpointer;
		/// init.Ownership = ownership;
		/// init.Parent = null;
		/// 
		/// LcFcFactoryNamedHelpIds x = LcFcFactoryNamedHelpIds.InternalFactory(init);
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var h = new LcFcFactoryNamedHelpIds(ref reserved);
			NativeHandleImpl.GetOwnership(h);     // Ask impl library if there is ownership list for this class
			return h;
		}

		/// <summary>
		/// Returns true if this LcFcFactoryNamedHelpIds instance is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{ 
				return false; 
			}
		}

		/// <summary>
		/// Create a C# instance from a native instance pointer.
		/// </summary>
		/// <param name="handleIn">C++ instance pointer.</param>
		/// <param name="ownership">Ownership indicator.</param>
		/// <param name="parent">Parent reference.</param>
		/// <returns>A valid instance or null if handleIn is zero.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe new LcFcFactoryNamedHelpIds InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// Follows the same pattern as the other creators: a zero handle gives null and no
			// wrapper is built.
			global::LcFcFactoryNamedHelpIds* p = (global::LcFcFactoryNamedHelpIds*)handleIn.ToPointer();
			if (p == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)p, ownership, parent);
			return (LcFcFactoryNamedHelpIds)InternalFactory(ref init);
		}

		internal unsafe global::LcFcFactoryNamedHelpIds* GetNativePtr()
		{
			// Reads the handle and keeps this wrapper reachable until then. No native methods of
			// this type are exposed in this file.
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcFcFactoryNamedHelpIds*)handle.ToPointer();
		}
	}

	#endregion
}
