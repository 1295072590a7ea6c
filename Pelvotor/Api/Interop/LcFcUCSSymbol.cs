using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// .NET wrapper class for the native class LcFcUCSSymbol
	/// </summary>
	public partial class LcFcUCSSymbol
	: NativeHandle
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>
		/// Warning!!! Do not call this constructor, call the InternalCreator class method instead.
		/// </remarks>
		/// <param name="init"> Used internally by the .NET API implementation.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
		protected LcFcUCSSymbol(ref NativeHandleInit init) : base(ref init) 
		{

		}

		/// <summary>
		/// Creates a wrapper object from the given initialisation data and takes ownership of it.
		/// </summary>
		/// <param name="reserved">Initialisation data for the wrapper.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcFcUCSSymbol n = new LcFcUCSSymbol(ref reserved); NativeHandleImpl.GetOwnership(n); return n; }
		#endregion

		#region Properties
		public override bool IsReadOnly
		{
			// The bool is marshalled as a single byte to match the native bool.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Never read-only, so the setters always pass the runtime checks for this reason.
				return false;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Creates .NET representation of a native LcFcUCSSymbol object from a pointer to its native representation.
		/// </summary>
		/// <param name="handleIn">pointer to the native object. Returns <c>null</c> if the pointer is null.</param>
		/// <param name="ownership">.NET object owns native when UnmanagedCopy. The flag decides if Dispose on .NET object will release the unmanaged copy.</param>
		/// <param name="parent">Parent object if created as a member of the this classes parent.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static LcFcUCSSymbol InternalCreator
		(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			unsafe
			{
				// A null native pointer yields null rather than a wrapper, so callers must test
				// the result.
				var p = (global::LcFcUCSSymbol*)handleIn.ToPointer();
				if (p == null) return null;
				var init = new NativeHandleInit(p, ownership, parent);
				// InternalFactory takes ownership of the new wrapper before returning it.
				return InternalFactory(ref init) as LcFcUCSSymbol;
			}
			
		}
		unsafe internal global::LcFcUCSSymbol* GetNativePtr()
		{
			var r = (global::LcFcUCSSymbol*)NativeHandleImpl.GetHandle(this).ToPointer();
			// The pointer is read out of this wrapper, so the wrapper must stay reachable until
			// the handle is taken; callers still need their own KeepAlive after the native call.
			GC.KeepAlive( this );
			return r;
		}
		#endregion

	}
}
namespace Autodesk.Pelvotor.Api.Interop
{
    using LcOaViewer = PelvoTor.clr.LcOaViewer;  // no newer copy: the PelvoTor.clr wrapper is the one
	/// <summary>
	/// .NET wrapper class for the native class LcFcUCSSymbol
	/// </summary>
	public partial class LcFcUCSSymbol
	: Autodesk.Pelvotor.Api.NativeHandle
	{
		/// <summary>
		/// Sets the position for this symbol
		/// </summary>
		/// <param name="pos">The base position of the symbol.</param>
		unsafe public void SetPosition(Autodesk.Pelvotor.Api.Point3D pos)
		{
			// False here marks a call that changes the symbol; the Get methods pass true, and
			// Render and GetBoundingBox also pass false.
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			if (null == pos) throw new ArgumentNullException("pos", "Argument 'pos' is null");
			if (null != pos && pos.IsDisposed)
				throw new ArgumentException("Argument 'pos' has been Disposed", "pos");
			var lTmp_pos = (LcLPos3f*)NativeHandleImpl.GetHandle(pos).ToPointer();
			LcFcUCSSymbol.nSetPosition(self,lTmp_pos);
			// Without these calls the wrapper could be collected while native code is still
			// reading through the raw pointer taken from it.
			GC.KeepAlive(pos);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Get the position of this symbol
		/// </summary>
		unsafe public Autodesk.Pelvotor.Api.Point3D GetPosition()
		{
			// True marks a read-only call, so the check is looser than for the setters.
			NativeHandleImpl.RuntimeChecks(this, true);
			var self = GetNativePtr();
			var returnValue = LcFcUCSSymbol.nGetPosition(self);
			// The returned point is wrapped as an UnmanagedCopy with this symbol as parent, so
			// disposing it releases that copy and never the symbol.
			return Autodesk.Pelvotor.Api.Point3D.InternalCreator((IntPtr)returnValue,NativeHandleOwnership.UnmanagedCopy,this);
		}
		/// <summary>
		/// Sets the X and Y directions for this symbol
		/// </summary>
		unsafe public void SetDirections(Autodesk.Pelvotor.Api.UnitVector3D X,Autodesk.Pelvotor.Api.UnitVector3D Y)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			if (null == X) throw new ArgumentNullException("X", "Argument 'X' is null");
			// The cast to Vector3D is how IsDisposed is reached on the unit vector; the null check
			// was already done on the line above, so this test only fires for a disposed argument.
			if (null != (Autodesk.Pelvotor.Api.Vector3D)X && ((Autodesk.Pelvotor.Api.Vector3D)X).IsDisposed)
				throw new ArgumentException("Argument 'X' has been Disposed", "X");
			if (null == Y) throw new ArgumentNullException("Y", "Argument 'Y' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)Y && ((Autodesk.Pelvotor.Api.Vector3D)Y).IsDisposed)
				throw new ArgumentException("Argument 'Y' has been Disposed", "Y");
			// Both handles are taken only after both arguments pass, so a bad Y never leaves X
			// half applied.
			var lTmp_X = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(X).ToPointer();
			var lTmp_Y = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(Y).ToPointer();
			LcFcUCSSymbol.nSetDirections(self,lTmp_X,lTmp_Y);
			GC.KeepAlive(X);
			GC.KeepAlive(Y);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Retrieves the X, Y, and Z directions for this symbol
		/// </summary>
		unsafe public void GetDirections(Autodesk.Pelvotor.Api.UnitVector3D X,Autodesk.Pelvotor.Api.UnitVector3D Y,Autodesk.Pelvotor.Api.UnitVector3D Z)
		{
			// X, Y and Z act as output buffers: the caller supplies live vectors and
			// nGetDirections writes into their native storage, so none may be null or disposed.
			NativeHandleImpl.RuntimeChecks(this, true);
			var self = GetNativePtr();
			if (null == X) throw new ArgumentNullException("X", "Argument 'X' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)X && ((Autodesk.Pelvotor.Api.Vector3D)X).IsDisposed)
				throw new ArgumentException("Argument 'X' has been Disposed", "X");
			if (null == Y) throw new ArgumentNullException("Y", "Argument 'Y' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)Y && ((Autodesk.Pelvotor.Api.Vector3D)Y).IsDisposed)
				throw new ArgumentException("Argument 'Y' has been Disposed", "Y");
			if (null == Z) throw new ArgumentNullException("Z", "Argument 'Z' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)Z && ((Autodesk.Pelvotor.Api.Vector3D)Z).IsDisposed)
				throw new ArgumentException("Argument 'Z' has been Disposed", "Z");
			var lTmp_X = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(X).ToPointer();
			var lTmp_Y = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(Y).ToPointer();
			var lTmp_Z = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(Z).ToPointer();
			LcFcUCSSymbol.nGetDirections(self,lTmp_X,lTmp_Y,lTmp_Z);
			GC.KeepAlive(X);
			GC.KeepAlive(Y);
			GC.KeepAlive(Z);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Sets a new X direction for this symbol
		/// </summary>
		unsafe public void SetXDirection(Autodesk.Pelvotor.Api.UnitVector3D X)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			if (null == X) throw new ArgumentNullException("X", "Argument 'X' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)X && ((Autodesk.Pelvotor.Api.Vector3D)X).IsDisposed)
				throw new ArgumentException("Argument 'X' has been Disposed", "X");
			var lTmp_X = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(X).ToPointer();
			LcFcUCSSymbol.nSetXDirection(self,lTmp_X);
			GC.KeepAlive(X);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Sets a new Y direction for this symbol
		/// </summary>
		unsafe public void SetYDirection(Autodesk.Pelvotor.Api.UnitVector3D Y)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			if (null == Y) throw new ArgumentNullException("Y", "Argument 'Y' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)Y && ((Autodesk.Pelvotor.Api.Vector3D)Y).IsDisposed)
				throw new ArgumentException("Argument 'Y' has been Disposed", "Y");
			var lTmp_Y = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(Y).ToPointer();
			LcFcUCSSymbol.nSetYDirection(self,lTmp_Y);
			GC.KeepAlive(Y);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Retrieves the X direction for this symbol
		/// </summary>
		unsafe public void GetXDirection(Autodesk.Pelvotor.Api.UnitVector3D X)
		{
			// X is filled in place with the current X direction; it must already exist and be
			// live.
			NativeHandleImpl.RuntimeChecks(this, true);
			var self = GetNativePtr();
			if (null == X) throw new ArgumentNullException("X", "Argument 'X' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)X && ((Autodesk.Pelvotor.Api.Vector3D)X).IsDisposed)
				throw new ArgumentException("Argument 'X' has been Disposed", "X");
			var lTmp_X = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(X).ToPointer();
			LcFcUCSSymbol.nGetXDirection(self,lTmp_X);
			GC.KeepAlive(X);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Retrieves the Y direction for this symbol
		/// </summary>
		unsafe public void GetYDirection(Autodesk.Pelvotor.Api.UnitVector3D Y)
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			var self = GetNativePtr();
			if (null == Y) throw new ArgumentNullException("Y", "Argument 'Y' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)Y && ((Autodesk.Pelvotor.Api.Vector3D)Y).IsDisposed)
				throw new ArgumentException("Argument 'Y' has been Disposed", "Y");
			var lTmp_Y = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(Y).ToPointer();
			LcFcUCSSymbol.nGetYDirection(self,lTmp_Y);
			GC.KeepAlive(Y);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Retrieves the Z direction for this symbol
		/// </summary>
		unsafe public void GetZDirection(Autodesk.Pelvotor.Api.UnitVector3D Z)
		{
			// Only X and Y can be set; Z can only be read, so it is expected to follow from the
			// other two on the native side.
			NativeHandleImpl.RuntimeChecks(this, true);
			var self = GetNativePtr();
			if (null == Z) throw new ArgumentNullException("Z", "Argument 'Z' is null");
			if (null != (Autodesk.Pelvotor.Api.Vector3D)Z && ((Autodesk.Pelvotor.Api.Vector3D)Z).IsDisposed)
				throw new ArgumentException("Argument 'Z' has been Disposed", "Z");
			var lTmp_Z = (LcLUnitVec3f*)NativeHandleImpl.GetHandle(Z).ToPointer();
			LcFcUCSSymbol.nGetZDirection(self,lTmp_Z);
			GC.KeepAlive(Z);
		GC.KeepAlive(this);
		}
		/// <summary>
		/// Sets the geometric size for the symbol
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool SetSize(double dHeadRadius,double dHeadLen,double dShaftRadius,double dShaftLen)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			
			// The four-argument overload always passes 16u as the size mask, so it does not pick
			// sizes; nSetSize alone decides how that mask is read, and the result it reports is
			// passed back unchanged.
			var returnValue = LcFcUCSSymbol.nSetSize(self,dHeadRadius,dHeadLen,dShaftRadius,dShaftLen,16u);
		
			
			
			
		// These doubles are value copies, so keeping them alive has no effect on the call; only
		// the KeepAlive on this protects the native symbol until nSetSize has returned.
		GC.KeepAlive(dHeadRadius);
		GC.KeepAlive(dHeadLen);
		GC.KeepAlive(dShaftRadius);
		GC.KeepAlive(dShaftLen);
		GC.KeepAlive(this);
			return returnValue;
		}
		/// <summary>
		/// Sets the geometric size for the symbol using only the specified sizes.
		/// </summary>
		/// <param name="uiSizes">Which sizes of the 4 values are taken account of.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool SetSize(double dHeadRadius,double dHeadLen,double dShaftRadius,double dShaftLen,uint uiSizes)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			
			// uiSizes is handed to nSetSize unchecked, so any bits the native side does not know
			// reach it as given; which of the four doubles count follows only from that mask.
			var returnValue = LcFcUCSSymbol.nSetSize(self,dHeadRadius,dHeadLen,dShaftRadius,dShaftLen,uiSizes);
		
			
			
			
			
		GC.KeepAlive(dHeadRadius);
		GC.KeepAlive(dHeadLen);
		GC.KeepAlive(dShaftRadius);
		GC.KeepAlive(dShaftLen);
		GC.KeepAlive(uiSizes);
		GC.KeepAlive(this);
			return returnValue;
		}
		unsafe public void Render(LcOaViewer pOaViewer)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			// The viewer is optional; a null viewer is passed on as a null native pointer, but a
			// disposed one is rejected.
			if (null != pOaViewer && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(pOaViewer))
				throw new ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
			// Stays null when no viewer is given, which is how nRender receives the no-viewer
			// case.
			global::LcOaViewer* lTmp_pOaViewer = null;
			if (null != pOaViewer)
			{
				lTmp_pOaViewer = (global::LcOaViewer*)NativeHandleImpl.GetHandle(pOaViewer).ToPointer();
			}
			LcFcUCSSymbol.nRender(self,lTmp_pOaViewer);
			GC.KeepAlive(pOaViewer);
		GC.KeepAlive(this);
		}
		unsafe public void GetBoundingBox(Autodesk.Pelvotor.Api.BoundingBox3D box,LcOaViewer pOaViewer)
		{
			// False means this call goes through the same check as the setters even though it only
			// fills the caller's box.
			NativeHandleImpl.RuntimeChecks(this, false);
			var self = GetNativePtr();
			// The box is an output buffer filled in place by nGetBoundingBox, so it must be
			// supplied and live.
			if (null == box) throw new ArgumentNullException("box", "Argument 'box' is null");
			if (null != box && box.IsDisposed)
				throw new ArgumentException("Argument 'box' has been Disposed", "box");
			if (null != pOaViewer && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.IsDisposed(pOaViewer))
				throw new ArgumentException("Argument 'pOaViewer' has been Disposed", "pOaViewer");
			var lTmp_box = (LcLBox3f*)NativeHandleImpl.GetHandle(box).ToPointer();
			// As with Render, a null viewer is allowed and passed through as a null pointer.
			global::LcOaViewer* lTmp_pOaViewer = null;
			if (null != pOaViewer)
			{
				lTmp_pOaViewer = (global::LcOaViewer*)NativeHandleImpl.GetHandle(pOaViewer).ToPointer();
			}
			LcFcUCSSymbol.nGetBoundingBox(self,lTmp_box,lTmp_pOaViewer);
			GC.KeepAlive(box);
			GC.KeepAlive(pOaViewer);
		GC.KeepAlive(this);
		}
	}
}
