/*
 * Wraps a native file-info object as a NativeHandle that has no properties or operations of its
 * own beyond construction. InternalCreator maps a null pointer to null and otherwise builds the
 * wrapper through InternalFactory, which runs NativeHandleImpl.GetOwnership on it, and
 * GetNativePtr casts the stored handle back to the native type.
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
	public class LcGrFileInfo : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] protected LcGrFileInfo(ref NativeHandleInit init):base(ref init)
		{}

		[EditorBrowsable(EditorBrowsableState.Never)][SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var wrapper = new LcGrFileInfo(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;

		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{

				// IsReadOnly is always false for this wrapper.
				return false;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]public static unsafe LcGrFileInfo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{


			var native = ((global::LcGrFileInfo*)handleIn.ToPointer());
			if(native == null) {return null;};
	 		var init = new NativeHandleInit(native, ownership, parent);
            return (LcGrFileInfo)InternalFactory(ref init);
		}

        internal unsafe global::LcGrFileInfo *GetNativePtr()
		{
			return (global::LcGrFileInfo*)NativeHandleImpl.GetHandle(this);
        }



	}
}
