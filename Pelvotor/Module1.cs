/*
 * Holds static helpers that start and stop a module and work on native memory through raw
 * pointers. InitializeModule raises the shared counter gd; OnDomainUnload and CleanupOnFailure
 * lower it, and whichever takes it to zero calls cbk. Each stage's error text lives in a GCHandle
 * whose value sits in the first 4 bytes of a support block, so ConstructLanguageSupport must run
 * before SetErrorMessage or GetErrorMessage, and DestroyLanguageSupport after them. The remaining
 * helpers read and write doubles at fixed byte offsets in geometry structs, or take a native
 * pointer stored at byte 4 of a cleaner struct and release it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// uint.MaxValue serves as the "not set" value. If the dllmain reason is unset, or the vcclrit
	/// reason is set, this returns true; otherwise it returns false only when the dllmain reason is
	/// 0 or 1. For example, reason 1 with the vcclrit reason unset gives false, and reason 3 gives
	/// true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeToInitialize()
	{
		if (__native_dllmain_reason == uint.MaxValue)
			return true;
		if (__native_vcclrit_reason != uint.MaxValue)
			return true;
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// Ignores the cookie, keeps a boxed int alive and returns 0.
	/// </summary>
	internal unsafe static int EmptyDomainCallback(void* cookie)
	{
		GC.KeepAlive((object)int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when caq() holds and ga is false, or when car() holds, gc is false and the startup
	/// state is still uninitialized. OnProcessExitCleanup clears ga and gc, so this can become true
	/// again after that cleanup.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		return (caq() && !ga) || (car() && !gc && __native_startup_state == __enative_startup_state.uninitialized);
	}

	/// <summary>
	/// OnDomainUnload does nothing while fs is 0, so after this reset it neither lowers gd nor
	/// calls the exit callback.
	/// </summary>
	internal static void ResetInitializedFlag()
	{
		fs = 0;
	}

	/// <summary>
	/// fi makes OnDomainUnload act only once. Clearing it lets the next unload event run the
	/// decrement and callback again.
	/// </summary>
	internal static void ResetExitFlag()
	{
		fi = 0;
	}

	internal static void ResetStartupFlag()
	{
		fn = false;
	}

	internal static void ResetProgressStateA()
	{
		fv = default(g.Progress.State);
	}

	internal static void ResetProgressStateB()
	{
		fq = default(g.Progress.State);
	}

	internal static void ResetProgressStateC()
	{
		fy = default(g.Progress.State);
	}

	internal static void ResetProgressStateD()
	{
		fl = default(g.Progress.State);
	}

	/// <summary>
	/// The message is stored before cat runs so that, if cat throws, InitializeModule's catch reads
	/// text naming this stage through GetErrorMessage.
	/// </summary>
	internal unsafe static void InitializeDefaultDomain(g.LanguageSupport* support)
	{
		SetErrorMessage((j*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		cat();
	}

	/// <summary>
	/// Sets the stage's error text first, then subscribes OnDomainUnload through cuj.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void InitializeUnloadEvents(g.LanguageSupport* support)
	{
		SetErrorMessage((j*)support, "The C++ module failed to load during registration for the unload events.\n");
		cuj(new EventHandler(OnDomainUnload));
	}

	internal static void InvokeAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback and then clears ga. Only when gg is set does it call _cexit, move the
	/// startup state back to uninitialized and clear gg. gc is cleared in both cases. These flags
	/// are the ones NeedsInitialization reads. Always returns 0.
	/// </summary>
	internal unsafe static int OnProcessExitCleanup(void* cookie)
	{
		_exit_callback();
		ga = false;
		if (gg)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.uninitialized;
			gg = false;
		}
		gc = false;
		return 0;
	}

	/// <summary>
	/// Requires fs to be nonzero. Interlocked.Exchange sets fi to 1 and returns the old value, so
	/// only the first caller sees 0 and goes on, even if several threads race. Example: gd 2
	/// becomes 1 and only the app exit callback runs; gd 1 becomes 0 and cbk also runs.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		if (fs != 0 && Interlocked.Exchange(ref fi, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref gd) == 0;
			_app_exit_callback();
			if (lastDomain)
				cbk();
		}
	}

	/// <summary>
	/// Undoes the gd increment made by InitializeModule and calls cbk if that was the last count.
	/// Any exception raised here goes to cui together with the exception that caused the failure,
	/// so neither one is lost.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void CleanupOnFailure(g.LanguageSupport* support, Exception innerException)
	{
		try
		{
			bool lastDomain = Interlocked.Decrement(ref gd) == 0;
			InvokeAppExitCallback();
			if (lastDomain)
				cbk();
		}
		catch (Exception ex)
		{
			cui(innerException, ex);
		}
	}

	/// <summary>
	/// countRaised records whether gd was actually raised, so the catch lowers gd only when it had
	/// been raised. A failure before the increment leaves the count alone. Every failure ends in
	/// cug with the message of the last stage that set one.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeModule(g.LanguageSupport* support)
	{
		bool countRaised = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetErrorMessage((j*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in a finally block of an empty try, so a thread abort cannot fall
			// between the increment and setting countRaised.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref gd);
				countRaised = true;
			}
			// When cbh throws, the catch reads whatever message cbh's stages last stored through
			// SetErrorMessage.
			cbh(support);
		}
		catch (Exception ex)
		{
			if (countRaised)
				CleanupOnFailure(support, ex);
			cug(GetErrorMessage((j*)support), ex);
		}
	}

	/// <summary>
	/// Must run before any SetErrorMessage or GetErrorMessage call on the same block, because those
	/// read the handle this stores.
	/// </summary>
	internal unsafe static g.LanguageSupport* ConstructLanguageSupport(g.LanguageSupport* support)
	{
		AllocateHandle((j*)support);
		return support;
	}

	internal unsafe static void DestroyLanguageSupport(g.LanguageSupport* support)
	{
		FreeHandle((j*)support);
	}

	/// <summary>
	/// Allocates a handle with a null target and writes its value as a 32-bit int into the first 4
	/// bytes of holder. SetErrorMessage later changes that handle's target.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static j* AllocateHandle(j* holder)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc((object)null);
		*(int*)holder = (int)value;
		return holder;
	}

	/// <summary>
	/// Frees the handle and writes 0 back into the slot, which is the value GetHandleFromPointer
	/// treats as "no handle".
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(j* holder)
	{
		IntPtr intPtr = new IntPtr(*(int*)holder);
		((GCHandle)intPtr).Free();
		*(int*)holder = 0;
	}

	/// <summary>
	/// Changes only the target of the existing handle; the slot value stays the same. Returns
	/// holder so the call can be chained.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static j* SetErrorMessage(j* holder, string message)
	{
		IntPtr intPtr = new IntPtr(*(int*)holder);
		GCHandle handle = (GCHandle)intPtr;
		handle.Target = message;
		return holder;
	}

	/// <summary>
	/// Returns null if no message has been set since AllocateHandle, because the handle starts with
	/// a null target.
	/// </summary>
	internal unsafe static string GetErrorMessage(j* holder)
	{
		IntPtr intPtr = new IntPtr(*(int*)holder);
		return (string)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Passes the address of cby as a managed function pointer.
	/// </summary>
	internal unsafe static void RegisterAppDomainExit()
	{
		_atexit_m_appdomain((delegate*<void>)(&cby));
	}

	/// <summary>
	/// Tries cbv only when cbw reports false, then asks cbw again, so the result shows the state
	/// after the attempt.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureInitialized()
	{
		if (!cbw())
			cbv();
		return cbw();
	}

	/// <summary>
	/// Allocates 128 bytes, which gives 32 slots of 4 bytes, matching gm = 32. The encoded pointer
	/// is stored in both gn and go, so the list starts out empty. Returns 1 on success and 0 when
	/// EnsureInitialized fails; in that case no memory is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool value = true;
		int result = 0;
		if (EnsureInitialized() == value)
		{
			IntPtr value2 = Marshal.AllocHGlobal(128);
			gn = (delegate*<void>*)_encode_pointer(value2.ToPointer());
			go = gn;
			gm = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup as _initatexit_m, but for the app-domain list. It returns 1 whether or not the
	/// list was set up.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool value = true;
		if (EnsureInitialized() == value)
		{
			IntPtr value2 = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(value2.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Reads a 32-bit slot. 0 means no handle and gives null; any other value is turned into a
	/// boxed GCHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType GetHandleFromPointer(g.q* holder)
	{
		uint storedHandle = (uint)*(int*)holder;
		if (storedHandle != 0u)
		{
			IntPtr value = new IntPtr(storedHandle);
			return (ValueType)GCHandle.FromIntPtr(value);
		}

		return null;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(g.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer's value as a metadata method token of the module that declares
	/// g.ThisModule. It resolves that token and returns the method's native entry point. The token
	/// must name a method in that module, or resolution fails.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	internal unsafe static void ReleaseString(LcUString* value)
	{
		cux(*(int*)value);
	}

	internal unsafe static void ReleaseWideString(LcUWideString* value)
	{
		cuu(*(int*)value);
	}

	/// <summary>
	/// Compares all four doubles exactly. A NaN component makes the result 0 even for the same
	/// rotation, and 0.0 compares equal to -0.0. Returns 1 for equal and 0 otherwise.
	/// </summary>
	internal unsafe static int RotationsEqual(LcLRotation3f* left, LcLRotation3f* right)
	{
		return *(double*)left == *(double*)right && *(double*)((nint)left + 8) == *(double*)((nint)right + 8) && *(double*)((nint)left + 16) == *(double*)((nint)right + 16) && *(double*)((nint)left + 24) == *(double*)((nint)right + 24) ? 1 : 0;
	}

	internal unsafe static void DestroyData(LcUData* data)
	{
		cvb(data);
	}

	/// <summary>
	/// The viewer sits 104 bytes into the view point. The int passed to cux is at byte 32 of that
	/// viewer, which is byte 136 of the view point.
	/// </summary>
	internal unsafe static void DestroyViewPoint(LcNvViewPoint* viewPoint)
	{
		LcNvViewer* viewer = (LcNvViewer*)((nint)viewPoint + 104);
		cux(*(int*)((nint)viewer + 32));
	}

	internal unsafe static void Free48ByteBlockA(void* block)
	{
		cvc(block, 48u, LcUMemory.Alignment.Default);
	}

	/// <summary>
	/// Begin is the word at byte 0 of the vector and end is the word at byte 4; entries are 4-byte
	/// pointers. Each non-null entry goes to cvc with size 48. Example: a 12-byte span holds three
	/// entries. An empty range skips the loop, but cvf still receives it.
	/// </summary>
	internal unsafe static void DestroyClipPlaneVector(bq* vector)
	{
		void** last = (void**)*(int*)((nint)vector + 4);
		void** first = (void**)*(int*)vector;
		LcOaClipPlane** ptr = (LcOaClipPlane**)first;
		if ((nuint)first < (nuint)last)
		{
			do
			{
				LcOaClipPlane* plane = (LcOaClipPlane*)*(int*)ptr;
				if (plane != null)
					cvc((void*)plane, 48u, LcUMemory.Alignment.Default);
				ptr = (LcOaClipPlane**)((nint)ptr + 4);
			}
			while ((nuint)ptr < (nuint)last);
		}

		cvf((LcUVoidPtrVector*)vector, first, last);
	}

	/// <summary>
	/// For each non-null element, passes the int held in its first 4 bytes to cuu, then passes the
	/// 4-byte element itself to cvc. Null slots are skipped. The whole range then goes to cvf.
	/// </summary>
	internal unsafe static void DestroyWideStringRange(dc* vector, LcUWideString** position, LcUWideString** last)
	{
		LcUWideString** ptr = position;
		if ((nuint)position < (nuint)last)
		{
			do
			{
				LcUWideString* value = (LcUWideString*)*(int*)ptr;
				if (value != null)
				{
					cuu(*(int*)value);
					cvc((void*)value, 4u, LcUMemory.Alignment.Default);
				}

				ptr = (LcUWideString**)((nint)ptr + 4);
			}
			while ((nuint)ptr < (nuint)last);
		}

		cvf((LcUVoidPtrVector*)vector, (void**)position, (void**)last);
	}

	/// <summary>
	/// Follows IEEE division: a zero component gives an infinity, not an exception. Each component
	/// is read before the same component is written, so source and result may be the same vector.
	/// </summary>
	internal unsafe static LcLVec3f* Reciprocal(LcLVec3f* source, LcLVec3f* result)
	{
		*(double*)result = 1.0 / *(double*)source;
		*(double*)((nint)result + 8) = 1.0 / *(double*)((nint)source + 8);
		*(double*)((nint)result + 16) = 1.0 / *(double*)((nint)source + 16);
		return result;
	}

	internal unsafe static LcLVec3f* Negate(LcLVec3f* source, LcLVec3f* result)
	{
		*(double*)result = -*(double*)source;
		*(double*)((nint)result + 8) = -*(double*)((nint)source + 8);
		*(double*)((nint)result + 16) = -*(double*)((nint)source + 16);
		return result;
	}

	/// <summary>
	/// Unlike Reciprocal and Negate, the output pointer comes first here and in Subtract and Scale.
	/// </summary>
	internal unsafe static LcLVec3f* Add(LcLVec3f* result, LcLVec3f* v1, LcLVec3f* v2)
	{
		*(double*)result = *(double*)v1 + *(double*)v2;
		*(double*)((nint)result + 8) = *(double*)((nint)v1 + 8) + *(double*)((nint)v2 + 8);
		*(double*)((nint)result + 16) = *(double*)((nint)v1 + 16) + *(double*)((nint)v2 + 16);
		return result;
	}

	internal unsafe static LcLVec3f* Subtract(LcLVec3f* result, LcLVec3f* v1, LcLVec3f* v2)
	{
		*(double*)result = *(double*)v1 - *(double*)v2;
		*(double*)((nint)result + 8) = *(double*)((nint)v1 + 8) - *(double*)((nint)v2 + 8);
		*(double*)((nint)result + 16) = *(double*)((nint)v1 + 16) - *(double*)((nint)v2 + 16);
		return result;
	}

	internal unsafe static LcLVec3f* Scale(LcLVec3f* result, LcLVec3f* v, double s)
	{
		*(double*)result = *(double*)v * s;
		*(double*)((nint)result + 8) = *(double*)((nint)v + 8) * s;
		*(double*)((nint)result + 16) = *(double*)((nint)v + 16) * s;
		return result;
	}

	/// <summary>
	/// All three components are read into locals before any write, so source and result may be the
	/// same vector.
	/// </summary>
	internal unsafe static LcLUnitVec3f* NegateUnit(LcLUnitVec3f* source, LcLUnitVec3f* result)
	{
		double z = *(double*)((nint)source + 16);
		double y = *(double*)((nint)source + 8);
		double x = *(double*)source;
		*(double*)result = -x;
		*(double*)((nint)result + 8) = -y;
		*(double*)((nint)result + 16) = -z;
		return result;
	}

	/// <summary>
	/// Reinterprets both positions as vectors and returns v1 minus v2 component by component.
	/// </summary>
	internal unsafe static LcLVec3f* Subtract(LcLVec3f* result, LcLPos3f* v1, LcLPos3f* v2)
	{
		Subtract(result, (LcLVec3f*)v1, (LcLVec3f*)v2);
		return result;
	}

	/// <summary>
	/// Negates the first three doubles and copies the fourth unchanged.
	/// </summary>
	internal unsafe static LcLRotation3f* InvertRotation(LcLRotation3f* source, LcLRotation3f* result)
	{
		*(double*)result = -*(double*)source;
		*(double*)((nint)result + 8) = -*(double*)((nint)source + 8);
		*(double*)((nint)result + 16) = -*(double*)((nint)source + 16);
		*(double*)((nint)result + 24) = *(double*)((nint)source + 24);
		return result;
	}

	/// <summary>
	/// Byte offsets 96, 104 and 112 are doubles 12, 13 and 14 of the matrix.
	/// </summary>
	internal unsafe static LcLVec3f* GetTranslation(LcLMatrix4f* matrix, LcLVec3f* result)
	{
		*(double*)result = *(double*)((nint)matrix + 96);
		*(double*)((nint)result + 8) = *(double*)((nint)matrix + 104);
		*(double*)((nint)result + 16) = *(double*)((nint)matrix + 112);
		return result;
	}

	/// <summary>
	/// Writes 17 into the first int, fills the 3x3 part at byte 8 from rot through cul (nine
	/// doubles, up to byte 80), then copies trans to bytes 80 to 103.
	/// </summary>
	internal unsafe static LcLTransform3f* SetTransform(LcLTransform3f* transform, LcLRotation3f* rot, LcLVec3f* trans)
	{
		*(int*)transform = 17;
		LcLAffine3f* ptr = (LcLAffine3f*)((nint)transform + 8);
		cul((LcLMatrix3f*)ptr, rot);
		*(double*)((nint)ptr + 72) = 0.0;
		*(double*)((nint)ptr + 72 + 8) = 0.0;
		*(double*)((nint)ptr + 72 + 16) = 0.0;
		*(double*)((nint)transform + 80) = *(double*)trans;
		*(double*)((nint)transform + 80 + 8) = *(double*)((nint)trans + 8);
		*(double*)((nint)transform + 80 + 16) = *(double*)((nint)trans + 16);
		return transform;
	}

	/// <summary>
	/// Same layout as the rotation overload, but the tag is 23 and cul takes the matrix directly.
	/// </summary>
	internal unsafe static LcLTransform3f* SetTransform(LcLTransform3f* transform, LcLMatrix3f* linear, LcLVec3f* trans)
	{
		*(int*)transform = 23;
		cul((LcLMatrix3f*)((nint)transform + 8), (e.am*)linear);
		*(double*)((nint)transform + 80) = *(double*)trans;
		*(double*)((nint)transform + 80 + 8) = *(double*)((nint)trans + 8);
		*(double*)((nint)transform + 80 + 16) = *(double*)((nint)trans + 16);
		return transform;
	}

	/// <summary>
	/// Writes the same bytes as the rotation overload of SetTransform but returns nothing.
	/// </summary>
	internal unsafe static void AssignTransform(LcLTransform3f* transform, LcLRotation3f* rot, LcLVec3f* trans)
	{
		*(int*)transform = 17;
		LcLAffine3f* ptr = (LcLAffine3f*)((nint)transform + 8);
		cul((LcLMatrix3f*)ptr, rot);
		*(double*)((nint)ptr + 72) = 0.0;
		*(double*)((nint)ptr + 72 + 8) = 0.0;
		*(double*)((nint)ptr + 72 + 16) = 0.0;
		*(double*)((nint)transform + 80) = *(double*)trans;
		*(double*)((nint)transform + 80 + 8) = *(double*)((nint)trans + 8);
		*(double*)((nint)transform + 80 + 16) = *(double*)((nint)trans + 16);
	}

	/// <summary>
	/// Second corner (byte 24) minus first corner (byte 0). Example: corners (1,2,3) and (4,6,8)
	/// give (3,4,5).
	/// </summary>
	internal unsafe static LcLVec3f* GetBoxSize(LcLBox3f* box, LcLVec3f* result)
	{
		Subtract(result, (LcLPos3f*)((nint)box + 24), (LcLPos3f*)box);
		return result;
	}

	/// <summary>
	/// Copies all six doubles of source into result before czx combines result with box, so source
	/// itself is not changed.
	/// </summary>
	internal unsafe static LcLBox3f* UnionBoxes(LcLBox3f* source, LcLBox3f* result, LcLBox3f* box)
	{
		*(double*)result = *(double*)source;
		*(double*)((nint)result + 8) = *(double*)((nint)source + 8);
		*(double*)((nint)result + 16) = *(double*)((nint)source + 16);
		*(double*)((nint)result + 24) = *(double*)((nint)source + 24);
		*(double*)((nint)result + 24 + 8) = *(double*)((nint)source + 24 + 8);
		*(double*)((nint)result + 24 + 16) = *(double*)((nint)source + 24 + 16);
		czx(result, box);
		return result;
	}

	internal unsafe static LcLBox3f* TransformBox(LcLBox3f* source, LcLBox3f* result, LcLMatrix3f* matrix)
	{
		czy(source, result, matrix);
		return result;
	}

	/// <summary>
	/// Stores the normal and, in the fourth double, the dot product of normal and point. Example:
	/// normal (0,0,1) and point (5,7,2) give 2.
	/// </summary>
	internal unsafe static LcLPlane3f* CreatePlane(LcLPlane3f* plane, LcLUnitVec3f* normal, LcLPos3f* point)
	{
		*(double*)plane = *(double*)normal;
		*(double*)((nint)plane + 8) = *(double*)((nint)normal + 8);
		*(double*)((nint)plane + 16) = *(double*)((nint)normal + 16);
		*(double*)((nint)plane + 24) = *(double*)((nint)point + 8) * *(double*)((nint)normal + 8) + *(double*)normal * *(double*)point + *(double*)((nint)point + 16) * *(double*)((nint)normal + 16);
		return plane;
	}

	/// <summary>
	/// Keeps the normal and adds the dot product of normal and translation to the fourth double.
	/// Example: normal (0,0,1), stored value 2 and translation (0,0,3) give 5.
	/// </summary>
	internal unsafe static LcLPlane3f* TranslatePlane(LcLPlane3f* source, LcLPlane3f* result, LcLVec3f* translation)
	{
		*(double*)result = *(double*)source;
		*(double*)((nint)result + 8) = *(double*)((nint)source + 8);
		*(double*)((nint)result + 16) = *(double*)((nint)source + 16);
		*(double*)((nint)result + 24) = *(double*)((nint)translation + 8) * *(double*)((nint)source + 8) + *(double*)translation * *(double*)source + *(double*)((nint)translation + 16) * *(double*)((nint)source + 16) + *(double*)((nint)source + 24);
		return result;
	}

	/// <summary>
	/// Cleaner structs hold the native object's pointer at byte 4; this one and the helpers below
	/// read it from there.
	/// </summary>
	internal unsafe static void CleanVec(PelvoTor.clr.cleaner.LcLVec* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	/// <summary>
	/// Nothing to release for this type.
	/// </summary>
	internal unsafe static void CleanBaseVec3f(PelvoTor.clr.cleaner.LcLBaseVec3f* cleaner)
	{
	}

	internal unsafe static void CleanVec3f(PelvoTor.clr.cleaner.LcLVec3f* cleaner)
	{
		LcLVec3f* ptr = (LcLVec3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanUnitVec3f(PelvoTor.clr.cleaner.LcLUnitVec3f* cleaner)
	{
		LcLUnitVec3f* ptr = (LcLUnitVec3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanPos3f(PelvoTor.clr.cleaner.LcLPos3f* cleaner)
	{
		LcLPos3f* ptr = (LcLPos3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanRotation3f(PelvoTor.clr.cleaner.LcLRotation3f* cleaner)
	{
		LcLRotation3f* ptr = (LcLRotation3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanMatrix3f(PelvoTor.clr.cleaner.LcLMatrix3f* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanAffine3f(PelvoTor.clr.cleaner.LcLAffine3f* cleaner)
	{
		LcLAffine3f* ptr = (LcLAffine3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanMatrix4f(PelvoTor.clr.cleaner.LcLMatrix4f* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanTransform3f(PelvoTor.clr.cleaner.LcLTransform3f* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanComponentAffine3f(PelvoTor.clr.cleaner.LcLComponentAffine3f* cleaner)
	{
		LcLComponentAffine3f* ptr = (LcLComponentAffine3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanBox3f(PelvoTor.clr.cleaner.LcLBox3f* cleaner)
	{
		LcLBox3f* ptr = (LcLBox3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	internal unsafe static void CleanPlane3f(PelvoTor.clr.cleaner.LcLPlane3f* cleaner)
	{
		LcLPlane3f* ptr = (LcLPlane3f*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	/// <summary>
	/// The view point used here and in NavDown lies 352 bytes into the navigator.
	/// </summary>
	internal unsafe static LcLUnitVec3f* NavUp(LcNvNavBase* navigator, LcLUnitVec3f* result, int nearest)
	{
		cek(navigator, result, (LcNvViewPoint*)((nint)navigator + 352), nearest);
		return result;
	}

	internal unsafe static LcLUnitVec3f* NavDown(LcNvNavBase* navigator, LcLUnitVec3f* result, int nearest)
	{
		cel(navigator, result, (LcNvViewPoint*)((nint)navigator + 352), nearest);
		return result;
	}

	internal unsafe static void CleanCamera(PelvoTor.clr.cleaner.LcNvCamera* cleaner)
	{
		LcNvCamera* ptr = (LcNvCamera*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			delete((void*)ptr);
	}

	/// <summary>
	/// Passes the same int as DestroyViewPoint (byte 136 of the view point) to cux before deleting
	/// the view point. Null pointers are skipped.
	/// </summary>
	internal unsafe static void CleanViewPoint(PelvoTor.clr.cleaner.LcNvViewPoint* cleaner)
	{
		LcNvViewPoint* ptr = (LcNvViewPoint*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			LcNvViewer* ptr2 = (LcNvViewer*)((nint)ptr + 104);
			cux(*(int*)((nint)ptr2 + 32));
			delete((void*)ptr);
		}
	}

	/// <summary>
	/// Passes the whole vector to cuy; no element is released here.
	/// </summary>
	internal unsafe static void DestroyPathLinkVector(bm* vector)
	{
		cuy((LcUVoidPtrVector*)vector);
	}

	internal unsafe static void Free16ByteBlock(void* block)
	{
		cvc(block, 16u, LcUMemory.Alignment.Default);
	}

	/// <summary>
	/// The four plane doubles start after the first 8 bytes of the clip plane.
	/// </summary>
	internal unsafe static LcLPlane3f* GetClipPlane(LcOaClipPlane* clipPlane, LcLPlane3f* result)
	{
		*(double*)result = *(double*)((nint)clipPlane + 8);
		*(double*)((nint)result + 8) = *(double*)((nint)clipPlane + 8 + 8);
		*(double*)((nint)result + 16) = *(double*)((nint)clipPlane + 8 + 16);
		*(double*)((nint)result + 24) = *(double*)((nint)clipPlane + 8 + 24);
		return result;
	}

	/// <summary>
	/// The Free helpers differ only in the byte count they pass to cvc with the default alignment.
	/// </summary>
	internal unsafe static void Free120ByteBlock(void* block)
	{
		cvc(block, 120u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void CleanBase(PelvoTor.clr.cleaner.LcOaBase* cleaner)
	{
	}

	internal unsafe static void CleanSceneBase(PelvoTor.clr.cleaner.LcOaSceneBase* cleaner)
	{
	}

	/// <summary>
	/// The vector goes to cuy first; then the 12-byte block that holds it goes to cvc. A null
	/// pointer is skipped.
	/// </summary>
	internal unsafe static void CleanPathLinkVector(PelvoTor.clr.cleaner.LcOaPathLinkVector* cleaner)
	{
		bm* ptr = (bm*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cuy((LcUVoidPtrVector*)ptr);
			cvc((void*)ptr, 12u, LcUMemory.Alignment.Default);
		}
	}

	internal unsafe static void CleanPathLink(PelvoTor.clr.cleaner.LcOaPathLink* cleaner)
	{
		cvc((void*)*(int*)((nint)cleaner + 4), 20u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void CleanAttributeDef(PelvoTor.clr.cleaner.LcOaAttributeDef* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanNode(PelvoTor.clr.cleaner.LcOaNode* cleaner)
	{
	}

	internal unsafe static void CleanGroup(PelvoTor.clr.cleaner.LcOaGroup* cleaner)
	{
	}

	internal unsafe static void CleanFragPath(PelvoTor.clr.cleaner.LcOaFragPath* cleaner)
	{
	}

	internal unsafe static void CleanUnit(PelvoTor.clr.cleaner.LcOaUnit* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanUnitProps(PelvoTor.clr.cleaner.LcOaUnitProps* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanUnitState(PelvoTor.clr.cleaner.LcOaUnitState* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	/// <summary>
	/// dco runs on the definition before its 16-byte block goes to cvc, the same steps
	/// DestroyURLDefRange applies to each element.
	/// </summary>
	internal unsafe static void CleanURLDef(PelvoTor.clr.cleaner.LcOaURLDef* cleaner)
	{
		LcOaURLDef* ptr = (LcOaURLDef*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			dco(ptr);
			cvc((void*)ptr, 16u, LcUMemory.Alignment.Default);
		}
	}

	internal unsafe static void CleanClipPlane(PelvoTor.clr.cleaner.LcOaClipPlane* cleaner)
	{
		LcOaClipPlane* ptr = (LcOaClipPlane*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
			cvc((void*)ptr, 48u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockA(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockB(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockC(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	/// <summary>
	/// Same range walk as DestroyWideStringRange, with dco and a 16-byte cvc for each non-null
	/// element.
	/// </summary>
	internal unsafe static void DestroyURLDefRange(bn* vector, LcOaURLDef** position, LcOaURLDef** last)
	{
		LcOaURLDef** ptr = position;
		if ((nuint)position < (nuint)last)
		{
			do
			{
				LcOaURLDef* urlDef = (LcOaURLDef*)*(int*)ptr;
				if (urlDef != null)
				{
					dco(urlDef);
					cvc((void*)urlDef, 16u, LcUMemory.Alignment.Default);
				}

				ptr = (LcOaURLDef**)((nint)ptr + 4);
			}
			while ((nuint)ptr < (nuint)last);
		}

		cvf((LcUVoidPtrVector*)vector, (void**)position, (void**)last);
	}

	/// <summary>
	/// cgs runs before delete, so it sees the object while it is still allocated.
	/// </summary>
	internal unsafe static void CleanViewerOpenGLInfo(PelvoTor.clr.cleaner.LcOmViewerOpenGLInfo* cleaner)
	{
		LcOmViewerOpenGLInfo* ptr = (LcOmViewerOpenGLInfo*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cgs(ptr);
			delete((void*)ptr);
		}
	}

	internal unsafe static void CleanGlobalProps(PelvoTor.clr.cleaner.LcOmGlobalProps* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanObjectManager(PelvoTor.clr.cleaner.LcOwOjectManager* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	internal unsafe static void CleanViewerPtrVecBase(PelvoTor.clr.cleaner.LcOwViewerPtrVecBase* cleaner)
	{
		da* ptr = (da*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cuy((LcUVoidPtrVector*)ptr);
			cvc((void*)ptr, 12u, LcUMemory.Alignment.Default);
		}
	}

	internal unsafe static void CleanViewerPtrVec(PelvoTor.clr.cleaner.LcOwViewerPtrVec* cleaner)
	{
		LcOwViewerPtrVec* ptr = (LcOwViewerPtrVec*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cuy((LcUVoidPtrVector*)ptr);
			cvc((void*)ptr, 12u, LcUMemory.Alignment.Default);
		}
	}

	internal unsafe static void CleanDocumentPtrVecBase(PelvoTor.clr.cleaner.LcOwDocumentPtrVecBase* cleaner)
	{
		db* ptr = (db*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cuy((LcUVoidPtrVector*)ptr);
			cvc((void*)ptr, 12u, LcUMemory.Alignment.Default);
		}
	}

	internal unsafe static void CleanDocumentPtrVec(PelvoTor.clr.cleaner.LcOwDocumentPtrVec* cleaner)
	{
		LcOwDocumentPtrVec* ptr = (LcOwDocumentPtrVec*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cuy((LcUVoidPtrVector*)ptr);
			cvc((void*)ptr, 12u, LcUMemory.Alignment.Default);
		}
	}

	internal unsafe static void CleanCreator(PelvoTor.clr.cleaner.LcOwCreator* cleaner)
	{
		delete((void*)*(int*)((nint)cleaner + 4));
	}

	/// <summary>
	/// The application goes to cuy before it is deleted.
	/// </summary>
	internal unsafe static void CleanApplication(PelvoTor.clr.cleaner.LcOwApplication* cleaner)
	{
		LcOwApplication* ptr = (LcOwApplication*)*(int*)((nint)cleaner + 4);
		if (ptr != null)
		{
			cuy((LcUVoidPtrVector*)ptr);
			delete((void*)ptr);
		}
	}

	/// <summary>
	/// Unlike the other stubs, this reads a native-sized IntPtr at byte 4 instead of a 32-bit int,
	/// and returns the target of that handle.
	/// </summary>
	internal unsafe static object GetManagedObject(PelvoTor.clr.stub.LcOwOjectManager* stub)
	{
		GCHandle handle = (GCHandle)(*(IntPtr*)((nint)stub + 4));
		return handle.Target;
	}

	internal unsafe static void Free12ByteBlockD(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockE(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free48ByteBlockB(void* block)
	{
		cvc(block, 48u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free40ByteBlockA(void* block)
	{
		cvc(block, 40u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free40ByteBlockB(void* block)
	{
		cvc(block, 40u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free24ByteBlock(void* block)
	{
		cvc(block, 24u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free64ByteBlock(void* block)
	{
		cvc(block, 64u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockF(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free8ByteBlock(void* block)
	{
		cvc(block, 8u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockG(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	internal unsafe static void Free12ByteBlockH(void* block)
	{
		cvc(block, 12u, LcUMemory.Alignment.Default);
	}

	/// <summary>
	/// Rotation goes to bytes 88 to 119 and center to bytes 120 to 143. Bit value 1 of the int at
	/// byte 24 is then set, and the other bits are kept. Example: flags 6 become 7.
	/// </summary>
	internal unsafe static void SetRotationKey(LcOpSelectionKeyFrame* keyFrame, LcLRotation3f* rotation, LcLVec3f* center)
	{
		*(double*)((nint)keyFrame + 88) = *(double*)rotation;
		*(double*)((nint)keyFrame + 88 + 8) = *(double*)((nint)rotation + 8);
		*(double*)((nint)keyFrame + 88 + 16) = *(double*)((nint)rotation + 16);
		*(double*)((nint)keyFrame + 88 + 24) = *(double*)((nint)rotation + 24);
		*(double*)((nint)keyFrame + 120) = *(double*)center;
		*(double*)((nint)keyFrame + 120 + 8) = *(double*)((nint)center + 8);
		*(double*)((nint)keyFrame + 120 + 16) = *(double*)((nint)center + 16);
		*(int*)((nint)keyFrame + 24) = *(int*)((nint)keyFrame + 24) | 1;
	}

	/// <summary>
	/// Scale goes to bytes 32 to 55 and orientation to bytes 56 to 87, just before the rotation
	/// key. This sets the same bit as SetRotationKey, so that bit alone does not show which key was
	/// written.
	/// </summary>
	internal unsafe static void SetScaleKey(LcOpSelectionKeyFrame* keyFrame, LcLVec3f* scale, LcLRotation3f* scaleOrientation)
	{
		*(double*)((nint)keyFrame + 32) = *(double*)scale;
		*(double*)((nint)keyFrame + 32 + 8) = *(double*)((nint)scale + 8);
		*(double*)((nint)keyFrame + 32 + 16) = *(double*)((nint)scale + 16);
		*(double*)((nint)keyFrame + 56) = *(double*)scaleOrientation;
		*(double*)((nint)keyFrame + 56 + 8) = *(double*)((nint)scaleOrientation + 8);
		*(double*)((nint)keyFrame + 56 + 16) = *(double*)((nint)scaleOrientation + 16);
		*(double*)((nint)keyFrame + 56 + 24) = *(double*)((nint)scaleOrientation + 24);
		*(int*)((nint)keyFrame + 24) = *(int*)((nint)keyFrame + 24) | 1;
	}
}
