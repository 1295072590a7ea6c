/*
 * Wraps the native interface object that handles server settings, change and error processing,
 * log-in, save checks and scene-to-aggregate conversion. Static Initialise, Terminate and
 * IsInitialised call native code directly without any wrapper, while Instance asks native code for
 * its instance pointer and wraps it. Instance methods run RuntimeChecks on this wrapper, and those
 * taking handle arguments reject disposed ones, pass nulls on as null pointers and GC.KeepAlive
 * them until the native call returns. Enum values are cast directly between the managed and native
 * enum types.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Interop;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcGrInterface : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] protected LcGrInterface(ref NativeHandleInit init):base(ref init)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var wrapper = new LcGrInterface(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;

		}
		private unsafe LcGrInterfaceServerType GetServerType()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return (LcGrInterfaceServerType)((int)global::NativeMethods.LcGrInterfaceGetServerType(GetNativePtr()));
		}
		private unsafe LcGrInterfaceServerGeo GetServerGeo()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			return (LcGrInterfaceServerGeo)((int)global::NativeMethods.LcGrInterfaceGetServerGeo(GetNativePtr()));
		}
		/// <summary>
		/// Passes false to RuntimeChecks, unlike the getters, which pass true; the managed enum is
		/// cast straight to the native ServerGeo type with no range check.
		/// </summary>
		private unsafe void SetServerGeo(LcGrInterfaceServerGeo server_location)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrInterfaceSetServerGeo(GetNativePtr(),(global::LcGrInterface.ServerGeo)server_location);
			GC.KeepAlive(server_location);
			GC.KeepAlive(this);
		}
		public unsafe LcGrAggregateDefConversionResult GetLoadedSceneAsAggregate(LcOpKernel kernel, LcGrAggregateDef agg_def)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var warg_0 = GetNativePtr();
			// kernel and agg_def may each be null and are then passed as null pointers; only a
			// non-null, disposed argument throws.
			if (kernel != null && kernel.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'kernel' has been Disposed", "kernel");
			}
			if (agg_def != null && agg_def.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'agg_def' has been Disposed", "agg_def");
			}
			var warg_1 = kernel == null ? null : ((global::LcOpKernel*)((NativeHandleImpl.GetHandle(kernel)).ToPointer()));
			var warg_2 = agg_def == null ? null : ((global::LcGrAggregateDef*)((NativeHandleImpl.GetHandle(agg_def)).ToPointer()));
			  global::LcGrAggregateDef.ConversionResult ret = global::NativeMethods.LcGrInterfaceGetLoadedSceneAsAggregate(warg_0, warg_1, warg_2);
			  GC.KeepAlive(kernel);
			  GC.KeepAlive(agg_def);
			  // The native conversion result is cast to the managed enum without validation.
			  return (LcGrAggregateDefConversionResult)ret;

		}
		/// <summary>
		/// Forwards with blocking set to false.
		/// </summary>
		public void ProcessChanges()
		{
			ProcessChanges(false);
		}
		public unsafe void ProcessChanges(bool blocking)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrInterfaceProcessChanges(GetNativePtr(),blocking);
			GC.KeepAlive(blocking);
			GC.KeepAlive(this);
		}
		public unsafe void ProcessErrors()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.LcGrInterfaceProcessErrors(GetNativePtr());
			GC.KeepAlive(this);
		}
		/// <summary>
		/// A null kernel is passed on as a null pointer, and a disposed kernel throws
		/// ArgumentException before any native call.
		/// </summary>
		public unsafe void ProcessLogIn(LcOpKernel kernel)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var warg_0 = GetNativePtr();
			if (kernel != null && kernel.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'kernel' has been Disposed", "kernel");
			}
			var warg_1 = kernel == null ? null : ((global::LcOpKernel*)((NativeHandleImpl.GetHandle(kernel)).ToPointer()));
			global::NativeMethods.LcGrInterfaceProcessLogIn(warg_0, warg_1);
			GC.KeepAlive(kernel);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Returns the native savable status cast to LcGrInterfaceSavableStatus; kernel follows the
		/// same null and disposed rules as ProcessLogIn.
		/// </summary>
		public unsafe LcGrInterfaceSavableStatus CanSaveToGlue(LcOpKernel kernel)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var warg_0 = GetNativePtr();
			if (kernel != null && kernel.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'kernel' has been Disposed", "kernel");
			}
			var warg_1 = kernel == null ? null : ((global::LcOpKernel*)((NativeHandleImpl.GetHandle(kernel)).ToPointer()));
			  global::LcGrInterface.SavableStatus ret = global::NativeMethods.LcGrInterfaceCanSaveToGlue(warg_0, warg_1);
			  GC.KeepAlive(kernel);
			  return (LcGrInterfaceSavableStatus)ret;

		}
		/// <summary>
		/// Handles kernel the same way as CanSaveToGlue, but the native answer is a bool marshalled
		/// as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ShouldWarnForSave(LcOpKernel kernel)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			var warg_0 = GetNativePtr();
			if (kernel != null && kernel.IsDisposed)
			{
				throw new ArgumentException(@"Argument 'kernel' has been Disposed", "kernel");
			}
			var warg_1 = kernel == null ? null : ((global::LcOpKernel*)((NativeHandleImpl.GetHandle(kernel)).ToPointer()));
			  bool ret = global::NativeMethods.LcGrInterfaceShouldWarnForSave(warg_0, warg_1);
			  GC.KeepAlive(kernel);
			  return ret;

		}
		/// <summary>
		/// Unlike the other instance calls, this one passes true to RuntimeChecks, as the getters
		/// do.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsUIThread()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			  bool ret = global::NativeMethods.LcGrInterfaceIsUIThread(GetNativePtr());
			  return ret;

		}
		/// <summary>
		/// These three static calls go straight to native code and need no Instance wrapper.
		/// </summary>
		public static void Initialise()
		{
		global::NativeMethods.LcGrInterfaceInitialise();
		}
		public static void Terminate()
		{
		global::NativeMethods.LcGrInterfaceTerminate();
		}
		[return: MarshalAs(UnmanagedType.U1)]public static bool IsInitialised()
		{
		  bool ret = global::NativeMethods.LcGrInterfaceIsInitialised();
		  return ret;

		}
		public static LcGrInterface Instance
		{

			get
			{
				return GetInstance();
			}

			set
			{
				SetInstance(value);
			}
		}
  
   /// <summary>
        ///   <para>Returns the singleton C++ class instance (creating and caching it if necessary).</para>
        /// </summary>
		///<returns>
		///<para>
        /// An instance of the singelton C++ class
        ///    </para>
        /// </returns> 
		private unsafe static LcGrInterface GetInstance()
		{
			// Each call asks native code for its instance pointer and wraps it in a new
			// LcGrInterface with ownership value 1 and no parent; a null pointer yields null, so
			// Instance can be null.
			return InternalCreator((IntPtr)global::NativeMethods.LcGrInterfaceGetInstance(), (NativeHandleOwnership)1, null);
		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{

				return false;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]public static unsafe LcGrInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{


			var native = ((global::LcGrInterface*)handleIn.ToPointer());
			if(native == null) {return null;};
	 		var init = new NativeHandleInit(native, ownership, parent);
            return (LcGrInterface)InternalFactory(ref init);
		}

        internal unsafe global::LcGrInterface *GetNativePtr()
		{
			return (global::LcGrInterface*)NativeHandleImpl.GetHandle(this);
        }



		/// <summary>
		///	<para>
        ///      Gets the type of server
        ///    </para>
		/// </summary>
	  public LcGrInterfaceServerType ServerType
	  {
		  get
		  {
		    return GetServerType();
		  }
  	  }
		/// <summary>
		///	<para>
        ///      Gets or sets the server location
        ///    </para>
		/// </summary>
	  public LcGrInterfaceServerGeo ServerGeo
	  {
		  get
		  {
		    return GetServerGeo();
		  }

		  // Setting forwards to SetServerGeo, which writes the value into the native object.
		  set
		  {
		    SetServerGeo(value);
		  }
  	  }

	}
}
