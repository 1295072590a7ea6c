/*
 * Holds the LorravexException type and a set of unsafe static helpers on Module1 that hand native
 * memory, reached through raw pointers, to native calls. Most Clean methods read a pointer stored
 * as a 32-bit int at byte offset 4 of a wrapper struct. They pass it to delete, to cvc with a
 * fixed size argument, or to a named helper, sometimes after a null check and a helper call on the
 * pointee. FreeBlock methods pass their argument straight to cvc, and the Erase...Range methods
 * apply the per-element steps over a pointer range and then call cvf. The Get...Target methods
 * recover a managed object from a GCHandle stored at offset 4. No state is shared; each method
 * works only on the memory it is given.
 */
using System;

namespace PelvoTor.clr
{
    /// <summary>
    /// Thrown by NWBase.nwiRuntimeChecks for a null native pointer or a forbidden const call, and
    /// built by NWBase.this_should_be_suppressed_for_ptr_types; the message is its only payload.
    /// </summary>
    public class LorravexException : Exception
    {
        public LorravexException(string msg) : base(msg) { }
    }
}

internal partial class Module1
{
		/// <summary>
		/// Copies 17 doubles (17 × 8 = 136 bytes) from b over a, element by element, and returns a
		/// so calls can be chained. Both pointers must cover at least that many bytes. When a and b
		/// are the same address, each element is written back unchanged.
		/// </summary>
		internal static unsafe LcLComponentAffine3f* AssignComponentAffine3f(LcLComponentAffine3f* a, LcLComponentAffine3f* b)
		{
			double* dst = (double*)a;
			double* src = (double*)b;
			for (int k = 0; k < 17; ++k)
			{
				dst[k] = src[k];
			}
			return a;
		}

		/// <summary>
		/// Passes arg0 to cvc with the size argument 4 and the alignment value 1. Every FreeBlock
		/// method in this class has this same shape and differs only in the size it passes (4, 8,
		/// 12, 16, 20, 24, 32, 48, 64 or 160).
		/// </summary>
		internal static unsafe void FreeBlock4A(void* arg0)
		{
			cvc(arg0, 4u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock64(void* arg0)
		{
			cvc(arg0, 64u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock48A(void* arg0)
		{
			cvc(arg0, 48u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock48B(void* arg0)
		{
			cvc(arg0, 48u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock160(void* arg0)
		{
			cvc(arg0, 160u, (LcUMemory.Alignment)1);
		}

		/// <summary>
		/// First sets the int at offset 4 equal to the int at offset 0. It then handles two pointer
		/// vectors embedded at offsets 12 and 24, each stored as a begin pointer at +0 followed by
		/// an end pointer at +4, both read as 32-bit values.
		/// </summary>
		internal static unsafe void ClearShadFragTransformSnapshot(LcOpShadFragTransformSnapshot* a)
		{
			*(int*)((byte*)a + 4) = *(int*)a;
			// Each stored element pointer is passed to delete before cvf receives the whole
			// begin..end range. The end is read once before the loop. An empty vector (begin ==
			// end) skips the loop but still reaches cvf.
			di* firstVector = (di*)((byte*)a + 12);
			LcLTransform3f** firstEnd = (LcLTransform3f**)(*(int*)((byte*)firstVector + 4));
			LcLTransform3f** i = (LcLTransform3f**)(*(int*)firstVector);
			for (; i < firstEnd; ++i)
			{
				delete((*i));
			}
			cvf((LcUVoidPtrVector*)firstVector, (void**)(*(int*)firstVector), (void**)(*(int*)((byte*)firstVector + 4)));
			// The vector at offset 24 goes through the same delete-each-then-cvf steps, only after
			// the first vector is finished.
			di* secondVector = (di*)((byte*)a + 24);
			LcLTransform3f** secondEnd = (LcLTransform3f**)(*(int*)((byte*)secondVector + 4));
			LcLTransform3f** j = (LcLTransform3f**)(*(int*)secondVector);
			for (; j < secondEnd; ++j)
			{
				delete((*j));
			}
			cvf((LcUVoidPtrVector*)secondVector, (void**)(*(int*)secondVector), (void**)(*(int*)((byte*)secondVector + 4)));
		}

		/// <summary>
		/// Reads the 32-bit value at byte offset 4 of the wrapper as a pointer and passes it to
		/// delete with no null check. Every Clean method here whose body is a single delete call
		/// follows this pattern.
		/// </summary>
		internal static unsafe void CleanPluginEnum(PelvoTor.clr.cleaner.LcOpPluginEnum* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanStateEvent(PelvoTor.clr.cleaner.LcOpStateEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSavedItemTypes(PelvoTor.clr.cleaner.LcOpSavedItemTypes* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// The pointee is first passed to ccq and then to cvc with size 424. The null check skips
		/// both calls, so a zero slot at offset 4 does nothing.
		/// </summary>
		internal static unsafe void CleanAnonView(PelvoTor.clr.cleaner.LcOpAnonView* a)
		{
			LcOpAnonView* tmp = (LcOpAnonView*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				ccq(tmp);
				cvc((void*)tmp, 424u, (LcUMemory.Alignment)1);
			}
		}

		/// <summary>
		/// cuy runs on the pointee, viewed as an LcUVoidPtrVector, before delete receives it; a
		/// null slot skips both.
		/// </summary>
		internal static unsafe void CleanSelection(PelvoTor.clr.cleaner.LcOpSelection* a)
		{
			LcOpSelection* tmp = (LcOpSelection*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuy((LcUVoidPtrVector*)tmp);
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanPropertyNode(PelvoTor.clr.cleaner.LcOpPropertyNode* a)
		{
			LcOpPropertyNode* tmp = (LcOpPropertyNode*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				dmm(tmp);
				delete((void*)tmp);
			}
		}

		/// <summary>
		/// ckg runs on the pointee before cvc receives it with size 24. EraseFindSelectionRange
		/// applies the same pair to each element of a range.
		/// </summary>
		internal static unsafe void CleanFindSelection(PelvoTor.clr.cleaner.LcOpFindSelection* a)
		{
			LcOpFindSelection* tmp = (LcOpFindSelection*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				ckg(tmp);
				cvc((void*)tmp, 24u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanStandardElements(PelvoTor.clr.cleaner.LcOpStandardElements* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// No null check here: the value at offset 4 goes to cvc with size 28 even when it is zero.
		/// </summary>
		internal static unsafe void CleanLock(PelvoTor.clr.cleaner.LcOpLock* a)
		{
			cvc((void*)(*(int*)((byte*)a + 4)), 28u, (LcUMemory.Alignment)1);
		}

		/// <summary>
		/// cuu receives the int stored at offset 4 inside the pointee, not the pointee itself. That
		/// read must come before delete, because the field lives in the object being deleted. The
		/// SaveCommon and KernelPublish cleaners below repeat this order.
		/// </summary>
		internal static unsafe void CleanKernelFileEvent(PelvoTor.clr.cleaner.LcOpKernelFileEvent* a)
		{
			LcOpKernelFileEvent* tmp = (LcOpKernelFileEvent*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuu(*(int*)((byte*)tmp + 4));
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanSaveCommonEvent(PelvoTor.clr.cleaner.LcOpSaveCommonEvent* a)
		{
			LcOpSaveCommonEvent* tmp = (LcOpSaveCommonEvent*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuu(*(int*)((byte*)tmp + 4));
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanKernelPublishEvent(PelvoTor.clr.cleaner.LcOpKernelPublishEvent* a)
		{
			LcOpKernelPublishEvent* tmp = (LcOpKernelPublishEvent*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuu(*(int*)((byte*)tmp + 4));
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanPreDeleteContentsEvent(PelvoTor.clr.cleaner.LcOpPreDeleteContentsEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanUserPropertyEvent(PelvoTor.clr.cleaner.LcOpUserPropertyEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanIdleEvent(PelvoTor.clr.cleaner.LcOpIdleEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanUpdateFilesEvent(PelvoTor.clr.cleaner.LcOpUpdateFilesEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanModelUnitsChangedEvent(PelvoTor.clr.cleaner.LcOpModelUnitsChangedEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanDynamicSelectEvent(PelvoTor.clr.cleaner.LcOpDynamicSelectEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanBeginEditEvent(PelvoTor.clr.cleaner.LcOpBeginEditEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanEndEditEvent(PelvoTor.clr.cleaner.LcOpEndEditEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanApplicationCloseEvent(PelvoTor.clr.cleaner.LcOpApplicationCloseEvent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// The pointee, typed co, is passed to cuy and then to cvc with size 12.
		/// CleanAnimationObserverVector and CleanAnimationControllerObserverVector take the same
		/// two steps.
		/// </summary>
		internal static unsafe void CleanCollisionObserversList(PelvoTor.clr.cleaner.LcOpCollisionObserversList* a)
		{
			co* tmp = (co*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuy((LcUVoidPtrVector*)tmp);
				cvc((void*)tmp, 12u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanConfigParser(PelvoTor.clr.cleaner.LcOpConfigParser* a)
		{
			LcOpConfigParser* tmp = (LcOpConfigParser*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				clo(tmp);
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanRegistry(PelvoTor.clr.cleaner.LcOpRegistry* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanDB(PelvoTor.clr.cleaner.LcOpDB* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSecurity(PelvoTor.clr.cleaner.LcOpSecurity* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// Passes the offset-4 value to diz without a null check. CleanUOptionSet, CleanExOptionSet
		/// and CleanRegistryOptionSet do the same, while CleanOptionSetRefPtr reaches diz through a
		/// holder.
		/// </summary>
		internal static unsafe void CleanOptionSet(PelvoTor.clr.cleaner.LcOpOptionSet* a)
		{
			diz(*(int*)((byte*)a + 4));
		}

		/// <summary>
		/// Offset 4 holds a pointer to a holder whose first int is the target. The target goes to
		/// diz only when nonzero, and it is read before the holder is deleted, since it lives
		/// inside the holder. A null holder skips everything.
		/// </summary>
		internal static unsafe void CleanOptionSetRefPtr(PelvoTor.clr.cleaner.LcOpOptionSetRefPtr* a)
		{
			cp* tmp = (cp*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				uint target = (uint)(*(int*)tmp);
				if (target != 0)
				{
					diz(target);
				}
				delete((void*)tmp);
			}
		}

		/// <summary>
		/// den receives the offset-4 value unchecked; every validator and enabler cleaner in this
		/// class makes this same call.
		/// </summary>
		internal static unsafe void CleanOptValidItemPathValidator(PelvoTor.clr.cleaner.LcOpOptValidItemPathValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptValidFindSelValidator(PelvoTor.clr.cleaner.LcOpOptValidFindSelValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanBoolEval(PelvoTor.clr.cleaner.LcOpBoolEval* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// dip gets the offset-4 value directly here. The Animation, ViewAnimation and AnimSet
		/// RefPtr cleaners instead read it from a holder first and then delete the holder.
		/// </summary>
		internal static unsafe void CleanAnimBase(PelvoTor.clr.cleaner.LcOpAnimBase* a)
		{
			dip(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanAnimationRefPtr(PelvoTor.clr.cleaner.LcOpAnimationRefPtr* a)
		{
			ct* tmp = (ct*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				uint target = (uint)(*(int*)tmp);
				if (target != 0)
				{
					dip(target);
				}
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanViewAnimationRefPtr(PelvoTor.clr.cleaner.LcOpViewAnimationRefPtr* a)
		{
			cu* tmp = (cu*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				uint target = (uint)(*(int*)tmp);
				if (target != 0)
				{
					dip(target);
				}
				delete((void*)tmp);
			}
		}

		/// <summary>
		/// Null-checked, then passed to delete with no helper call in between.
		/// </summary>
		internal static unsafe void CleanSelectionKeyFrameData(PelvoTor.clr.cleaner.LcOpSelectionKeyFrameData* a)
		{
			LcOpSelectionKeyFrameData* tmp = (LcOpSelectionKeyFrameData*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanAnimSetRefPtr(PelvoTor.clr.cleaner.LcOpAnimSetRefPtr* a)
		{
			cw* tmp = (cw*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				uint target = (uint)(*(int*)tmp);
				if (target != 0)
				{
					dip(target);
				}
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanAnimationObserverVector(PelvoTor.clr.cleaner.LcOpAnimationObserverVector* a)
		{
			cx* tmp = (cx*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuy((LcUVoidPtrVector*)tmp);
				cvc((void*)tmp, 12u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanAnimationKeyFrameContext(PelvoTor.clr.cleaner.LcOpAnimationKeyFrameContext* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// cnm runs on the pointee before cvc receives it with size 64; a null slot skips both.
		/// </summary>
		internal static unsafe void CleanAnimationEngine(PelvoTor.clr.cleaner.LcOpAnimationEngine* a)
		{
			LcOpAnimationEngine* tmp = (LcOpAnimationEngine*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cnm(tmp);
				cvc((void*)tmp, 64u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanAnimationControllerObserverVector(PelvoTor.clr.cleaner.LcOpAnimationControllerObserverVector* a)
		{
			cy* tmp = (cy*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cuy((LcUVoidPtrVector*)tmp);
				cvc((void*)tmp, 12u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanTargetHandler(PelvoTor.clr.cleaner.LcOpTargetHandler* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSwigTargetHandler(PelvoTor.clr.cleaner.LcOpSwigTargetHandler* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSimulationSourceGUINotify(PelvoTor.clr.cleaner.LcOpSimulationSourceGUINotify* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSimulationSource(PelvoTor.clr.cleaner.LcOpSimulationSource* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanAnimatorInterface(PelvoTor.clr.cleaner.LcOpAnimatorInterface* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// Reads a pointer-sized value (nint, not the 32-bit int the Clean methods read) at offset
		/// 4. It converts that value with GCHandle's explicit cast, which goes through
		/// GCHandle.FromIntPtr, so a zero value throws InvalidOperationException. The handle's
		/// Target is returned.
		/// </summary>
		internal unsafe static object GetSwigStateWatcherTarget(PelvoTor.clr.stub.LcOpSwigStateWatcher* arg0)
		{
			System.Runtime.InteropServices.GCHandle gCHandle;
			gCHandle = (System.Runtime.InteropServices.GCHandle)(*(nint*)((byte*)arg0 + 4));
			return gCHandle.Target;
		}

		/// <summary>
		/// Recasts arg0 to LcOpStateWatcher* and passes it to dhf; a C# pointer cast changes only
		/// the static type, not the address.
		/// </summary>
		internal static unsafe void DestroySwigStateWatcher(LcOpSwigStateWatcher* arg0)
		{
			dhf((LcOpStateWatcher*)arg0);
		}

		internal static unsafe void DestroyOptValidFindSelValidator(LcOpOptValidFindSelValidator* arg0)
		{
			deo((LcUOptionValidator*)arg0);
		}

		internal static unsafe object GetSwigTargetHandlerTarget(PelvoTor.clr.stub.LcOpSwigTargetHandler* arg0)
		{
			System.Runtime.InteropServices.GCHandle gCHandle;
			gCHandle = (System.Runtime.InteropServices.GCHandle)(*(nint*)((byte*)arg0 + 4));
			return gCHandle.Target;
		}

		internal static unsafe object GetSimulationSourceGUINotifyTarget(PelvoTor.clr.stub.LcOpSimulationSourceGUINotify* arg0)
		{
			System.Runtime.InteropServices.GCHandle gCHandle;
			gCHandle = (System.Runtime.InteropServices.GCHandle)(*(nint*)((byte*)arg0 + 4));
			return gCHandle.Target;
		}

		/// <summary>
		/// Reads the first 32-bit value of a and passes it to diz only when nonzero. Unlike the
		/// RefPtr cleaners, it does not delete a itself.
		/// </summary>
		internal static unsafe void ReleaseHeldOptionSet(dg* a)
		{
			uint heldOptionSet = (uint)(*(int*)a);
			if (heldOptionSet != 0)
			{
				diz(heldOptionSet);
			}
		}

		internal static unsafe void FreeBlock12A(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock12B(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock12C(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock12D(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock12E(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		/// <summary>
		/// Walks from position up to but not including last, reading each slot as a 32-bit pointer.
		/// A non-null LcUOptionData is passed to dhd and then to cvc with size 48, the same pair
		/// CleanOptionData uses, and null slots are skipped. Example: slots p, null, q run dhd and
		/// cvc for p and q only, then one cvf call follows.
		/// </summary>
		internal static unsafe void EraseOptionDataRange(aa* a, LcUOptionData** position, LcUOptionData** last)
		{
			LcUOptionData** i = position;
			// If position >= last (an empty or reversed range), the loop is skipped, but cvf is
			// still called with that range.
			if (position < last)
			{
				do
				{
					LcUOptionData* tmp__1;
					tmp__1 = (LcUOptionData*)(*(int*)i);
					if (tmp__1 != null)
					{
						dhd(tmp__1);
						cvc((void*)tmp__1, 48u, (LcUMemory.Alignment)1);
					}
					++i;
				}
				while (i < last);
			}
			// cvf receives the vector and the original position..last range only after every
			// element in it has been processed.
			cvf((LcUVoidPtrVector*)a, (void**)position, (void**)last);
		}

		/// <summary>
		/// Same shape as EraseOptionDataRange, but uses ckg and size 24, the pair
		/// CleanFindSelection applies to one object.
		/// </summary>
		internal static unsafe void EraseFindSelectionRange(fe* a, LcOpFindSelection** position, LcOpFindSelection** last)
		{
			LcOpFindSelection** i = position;
			if (position < last)
			{
				do
				{
					LcOpFindSelection* tmp;
					tmp = (LcOpFindSelection*)(*(int*)i);
					if (tmp != null)
					{
						ckg(tmp);
						cvc((void*)tmp, 24u, (LcUMemory.Alignment)1);
					}
					++i;
				}
				while (i < last);
			}
			cvf((LcUVoidPtrVector*)a, (void**)position, (void**)last);
		}

		internal static unsafe void FreeBlock4B(void* arg0)
		{
			cvc(arg0, 4u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock12F(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock12G(void* arg0)
		{
			cvc(arg0, 12u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock24(void* arg0)
		{
			cvc(arg0, 24u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock16(void* arg0)
		{
			cvc(arg0, 16u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock8(void* arg0)
		{
			cvc(arg0, 8u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock32(void* arg0)
		{
			cvc(arg0, 32u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void FreeBlock20(void* arg0)
		{
			cvc(arg0, 20u, (LcUMemory.Alignment)1);
		}

		internal static unsafe void CleanSysError(PelvoTor.clr.cleaner.LcUSysError* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanComponent(PelvoTor.clr.cleaner.LcUComponent* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// cux receives the first 32-bit value inside the string object. It is read before cvc
		/// receives the object with size 4, so the read never follows that call.
		/// </summary>
		internal static unsafe void CleanString(PelvoTor.clr.cleaner.LcUString* a)
		{
			LcUString* tmp = (LcUString*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cux(*(int*)tmp);
				cvc((void*)tmp, 4u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanStringBufferFormat(PelvoTor.clr.cleaner.LcUStringBufferFormat* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanError(PelvoTor.clr.cleaner.LcUError* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanResource(PelvoTor.clr.cleaner.LcUResource* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanResourceSectionHandle(PelvoTor.clr.cleaner.LcUResourceSectionHandle* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSysRegistry(PelvoTor.clr.cleaner.LcUSysRegistry* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// cva runs on the vector before cvc receives it with size 12.
		/// </summary>
		internal static unsafe void CleanInt32Vector(PelvoTor.clr.cleaner.LcUInt32Vector* a)
		{
			LcUInt32Vector* tmp = (LcUInt32Vector*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cva(tmp);
				cvc((void*)tmp, 12u, (LcUMemory.Alignment)1);
			}
		}

		/// <summary>
		/// dsn gets the offset-4 value directly, with no null check.
		/// </summary>
		internal static unsafe void CleanName(PelvoTor.clr.cleaner.LcUName* a)
		{
			dsn(*(int*)((byte*)a + 4));
		}

		/// <summary>
		/// cvb runs on the pointee before delete; a null slot skips both.
		/// </summary>
		internal static unsafe void CleanData(PelvoTor.clr.cleaner.LcUData* a)
		{
			LcUData* tmp = (LcUData*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				cvb(tmp);
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanUOptionSet(PelvoTor.clr.cleaner.LcUOptionSet* a)
		{
			diz(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptionValidator(PelvoTor.clr.cleaner.LcUOptionValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptionLock(PelvoTor.clr.cleaner.LcUOptionLock* a)
		{
			LcUOptionLock* tmp = (LcUOptionLock*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				dwb(tmp);
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanOption(PelvoTor.clr.cleaner.LcUOption* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// Same dhd-then-cvc(48) pair that EraseOptionDataRange applies to each slot of a range.
		/// </summary>
		internal static unsafe void CleanOptionData(PelvoTor.clr.cleaner.LcUOptionData* a)
		{
			LcUOptionData* tmp = (LcUOptionData*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				dhd(tmp);
				cvc((void*)tmp, 48u, (LcUMemory.Alignment)1);
			}
		}

		internal static unsafe void CleanExOptionSet(PelvoTor.clr.cleaner.LcUExOptionSet* a)
		{
			diz(*(int*)((byte*)a + 4));
		}

		/// <summary>
		/// dsx runs before delete, as dsc does in CleanFPExceptionModifier; a null slot skips both
		/// calls.
		/// </summary>
		internal static unsafe void CleanFPExceptionDisabler(PelvoTor.clr.cleaner.LcUFPExceptionDisabler* a)
		{
			LcUFPExceptionDisabler* tmp = (LcUFPExceptionDisabler*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				dsx(tmp);
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanFPExceptionModifier(PelvoTor.clr.cleaner.LcUFPExceptionModifier* a)
		{
			LcUFPExceptionModifier* tmp = (LcUFPExceptionModifier*)(*(int*)((byte*)a + 4));
			if (tmp != null)
			{
				dsc(tmp);
				delete((void*)tmp);
			}
		}

		internal static unsafe void CleanOptFloatRangeValidator(PelvoTor.clr.cleaner.LcUOptFloatRangeValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptInt32RangeValidator(PelvoTor.clr.cleaner.LcUOptInt32RangeValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptNonemptyStringValidator(PelvoTor.clr.cleaner.LcUOptNonemptyStringValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptValueEnabler(PelvoTor.clr.cleaner.LcUOptValueEnabler* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanOptCompositeValidator(PelvoTor.clr.cleaner.LcUOptCompositeValidator* a)
		{
			den(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanRegistryOptionSet(PelvoTor.clr.cleaner.LcURegistryOptionSet* a)
		{
			diz(*(int*)((byte*)a + 4));
		}

		internal static unsafe void CleanCIP(PelvoTor.clr.cleaner.LcUCIP* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		internal static unsafe void CleanSession(PelvoTor.clr.cleaner.LcUSession* a)
		{
			delete((void*)(*(int*)((byte*)a + 4)));
		}

		/// <summary>
		/// Same as DestroyOptValidFindSelValidator: the pointer is recast to LcUOptionValidator*
		/// and passed to deo.
		/// </summary>
		internal static unsafe void DestroyOptNonemptyStringValidator(LcUOptNonemptyStringValidator* arg0)
		{
			deo((LcUOptionValidator*)arg0);
		}
}
