/*
 * Static interop helpers for native memory, managed object handles and module lifetime, with small
 * wrapper types after them. For several native structs the first 8 bytes hold a GCHandle to a
 * managed listener, handler or message string; the Alloc, Set, Get and Free helpers use that slot
 * in that order. Startup (InitializeModule) counts the domain in xl and stores a failure message
 * that is read back if a later step throws. The unload paths lower the same count and run the exit
 * callbacks, and do extra teardown when it reaches zero. A counted lock guards the setup of the
 * exit-callback tables, and static event accessors route subscribers into shared listener objects.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;

internal partial class Module1
{
    /// <summary>
    /// Enum value cast from a fixed integer and passed as the execution context in
    /// ExecuteDefaultViewpointCommand.
    /// </summary>
    private const LcUCIPExecutionContext EditDefaultViewpointContext = (LcUCIPExecutionContext)8;

    internal static unsafe void* AllocateRaw(ulong _Bytes)
    {
        if (_Bytes == 0ul)
            return null;
        if (_Bytes >= 4096ul)
            return yt(_Bytes);
        return @new(_Bytes);
    }

    internal static unsafe void ReleaseAg(std.ag* self)
    {
    }

    internal static unsafe void ReleaseBxty(std.ah._Bxty* self)
    {
    }

    /// <summary>
    /// Returns a block sized for one more 2-byte char than the capacity, and leaves the capacity
    /// unchanged. The increment is undone before returning. For example, capacity 9 gives count 10,
    /// so 20 bytes are requested and *_Capacity ends at 9 again. A count above long.MaxValue calls
    /// yo before the allocation.
    /// </summary>
    internal static unsafe char* GrowCapacity(std.ai* _Al, ulong* _Capacity)
    {
        ++*_Capacity;
        ulong count = *_Capacity;
        if (count > 9223372036854775807ul)
            yo();
        void* block = AllocateRaw(count * 2ul);
        --*_Capacity;
        return (char*)block;
    }

    internal static unsafe void AssignPointer(char** _Obj, char** source)
    {
        *_Obj = *source;
    }

    /// <summary>
    /// Returns a fixed limit of long.MaxValue minus one, whatever self holds.
    /// </summary>
    internal static unsafe ulong MaxSize(std.NativeBuffer32* self)
    {
        return 9223372036854775806ul;
    }

    /// <summary>
    /// Reads the handle stored in root's first 8 bytes and casts its target. A target of another
    /// type throws InvalidCastException. A slot zeroed by FreeCommentDialogListener makes
    /// GCHandle.FromIntPtr throw.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ICommentDialogListener GetCommentDialogListener(ck* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        return (ICommentDialogListener)handle.Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle rather than allocating a new one, so
    /// AllocCommentDialogListener must run first. Returns root for chaining.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ck* SetCommentDialogListener(ck* root, ICommentDialogListener listener)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Target = listener;
        return root;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so a later Get or Set on this root fails instead of
    /// reaching a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeCommentDialogListener(ck* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Stores a new handle whose target is null in root's first 8 bytes. Set later fills it in, and
    /// Free must release it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ck* AllocCommentDialogListener(ck* root)
    {
        *(long*)root = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContinueCommentSearch(CommentSearchNotify* notify, LcOpLock* @lock)
    {
        return true;
    }

    internal static unsafe void OnCommentSearchNotify(CommentSearchNotify* notify, LcOpLock* @lock)
    {
    }

    /// <summary>
    /// Passes the pointer to aju with a fixed size of 24; the size is not read from the block.
    /// </summary>
    internal static unsafe void FreeBlock24Roamer(void* p)
    {
        aju(p, 24ul);
    }

    [SecuritySafeCritical]
    internal static unsafe ICommentSearchListener GetCommentSearchListener(co* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        return (ICommentSearchListener)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeCommentSearchListener(co* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Free();
        *(long*)root = 0L;
    }

    /// <summary>
    /// Reinterprets the entry as ae* for ali.
    /// </summary>
    internal static unsafe void ReleaseEntry(cs* entry)
    {
        ali((ae*)entry);
    }

    internal static unsafe void OnFileOptionsParts(FileOptionsNotify* notify, int parts, LcOpState.Access access)
    {
    }

    /// <summary>
    /// Calls FileOptions.Get and discards the result, then returns true whatever Get returns.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetFileOptions(FileOptionsNotify* notify, LcOpLock* @lock)
    {
        Autodesk.Pelvotor.Roamer.Interop.FileOptions.Get();
        return true;
    }

    /// <summary>
    /// Revokes with the given lock only when Get returns an instance; a null result does nothing.
    /// </summary>
    internal static unsafe void RevokeFileOptions(FileOptionsNotify* notify, LcOpLock* @lock)
    {
        Autodesk.Pelvotor.Roamer.Interop.FileOptions options = Autodesk.Pelvotor.Roamer.Interop.FileOptions.Get();
        if (options != null)
        {
            options.Revoke(@lock);
        }
    }

    /// <summary>
    /// Releases the notify through its LcOpNotify view via alp.
    /// </summary>
    internal static unsafe void ReleaseFileOptionsNotify(FileOptionsNotify* notify)
    {
        alp((LcOpNotify*)notify);
    }

    /// <summary>
    /// Same handle slot scheme as the comment-dialog helpers; the target must be an
    /// IInputBoxHandler.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IInputBoxHandler GetInputBoxHandler(cv* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        return (IInputBoxHandler)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe cv* SetInputBoxHandler(cv* root, IInputBoxHandler handler)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Target = handler;
        return root;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe cv* AllocInputBoxHandler(cv* root)
    {
        *(long*)root = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    /// <summary>
    /// Clearing a df delegates to ClearDr on the same address.
    /// </summary>
    internal static unsafe void ClearDf(std.df* self)
    {
        ClearDr((std.dr*)self);
    }

    internal static unsafe void ReleaseDl(std.dl* self)
    {
        abq(self);
    }

    internal static unsafe void ReleaseDm(std.dm* self)
    {
        abr(self);
    }

    /// <summary>
    /// Passes the same pointer to abn under two struct views, du and dw.
    /// </summary>
    internal static unsafe void ClearDr(std.dr* self)
    {
        abn((std.du*)self, (std.dw*)self);
    }

    internal static unsafe void ReleaseDj(std.dj* self)
    {
        abx(self);
    }

    /// <summary>
    /// Writes 0 into the first 4 bytes only and returns self so the call can be chained.
    /// </summary>
    internal static unsafe std.dz* InitFloatZero(std.dz* self)
    {
        *(float*)self = 0f;
        return self;
    }

    /// <summary>
    /// Stores the value returned by adb, given the dw view of self, in self's first 8 bytes.
    /// </summary>
    internal static unsafe void AssignDrAllocation(std.dr* self)
    {
        *(long*)self = (long)adb((std.dw*)self);
    }

    internal static unsafe void AssignDtPointer(std.dt** _Obj, std.dt** source)
    {
        *_Obj = *source;
    }

    /// <summary>
    /// The allocator argument is unused. The pointer and a fixed 24 are passed to yr.
    /// </summary>
    internal static unsafe void ReleaseEjBuffer(std.ee* _Al, std.ej* _Ptr)
    {
        yr(_Ptr, 24ul);
    }

    internal static unsafe void AssignEjPointer(std.ej** _Obj, std.ej** source)
    {
        *_Obj = *source;
    }

    /// <summary>
    /// Each Max helper returns its own fixed constant and ignores self.
    /// </summary>
    internal static unsafe ulong MaxDm(std.dm* self)
    {
        return 768614336404564650ul;
    }

    internal static unsafe ulong MaxDr(std.dr* self)
    {
        return 230584300921369395ul;
    }

    internal static unsafe ulong MaxDj(std.dj* self)
    {
        return 384307168202282325ul;
    }

    /// <summary>
    /// The three CreateDkFrom helpers differ only in source type and forward to aeh, aei or aej
    /// with the same location and allocator.
    /// </summary>
    internal static unsafe std.dk* CreateDkFromBo(std.dk* _Location, a.bo* source, std.df* allocator)
    {
        return aeh(_Location, source, allocator);
    }

    internal static unsafe std.dk* CreateDkFromAa(std.dk* _Location, a.aa* source, std.df* allocator)
    {
        return aei(_Location, source, allocator);
    }

    internal static unsafe std.dk* CreateDkFromX(std.dk* _Location, a.x* source, std.df* allocator)
    {
        return aej(_Location, source, allocator);
    }

    internal static unsafe void AssignDtHandle(std.dt** _Obj, std.dt** source)
    {
        *_Obj = *source;
    }

    internal static unsafe void AssignEjHandle(std.ej** _Obj, std.ej** source)
    {
        *_Obj = *source;
    }

    internal static unsafe void ReleaseEp(std.ep* self)
    {
    }

    internal static unsafe ulong MaxDl(std.dl* self)
    {
        return 2305843009213693951ul;
    }

    /// <summary>
    /// Reads the guard's first 8 bytes and calls aem only when they are nonzero, so an empty guard
    /// does nothing.
    /// </summary>
    internal static unsafe void ClearGuardBuffer(std.dh._Clear_guard* guard)
    {
        ulong target = (ulong)(*(long*)guard);
        if (target != 0ul)
        {
            aem(target);
        }
    }

    /// <summary>
    /// Reads the first 8 bytes of self as the head value and passes it, with the dw view and the
    /// value, to afc.
    /// </summary>
    internal static unsafe std.dt* CreateDtFromDr(std.dr* self, std.di* value)
    {
        long head = *(long*)self;
        return afc((std.dw*)self, head, value);
    }

    /// <summary>
    /// Treats the output as an LcUWideString and passes it to air.
    /// </summary>
    internal static unsafe void ReleaseCompareOutput(CompareOutput* output)
    {
        air((LcUWideString*)output);
    }

    /// <summary>
    /// Moves ownership of the selection-set pointer. The source slot is set to null before the box
    /// takes it, so only the box holds the pointer afterwards.
    /// </summary>
    internal static unsafe std.NativePointerBox* MoveSelectionSet(std.NativePointerBox* box, std.ew* _Right)
    {
        LcOpSelectionSet* selectionSet = *(LcOpSelectionSet**)_Right;
        *(LcOpSelectionSet**)_Right = null;
        *(LcOpSelectionSet**)box = selectionSet;
        return box;
    }

    /// <summary>
    /// Same move for a saved-item pointer: the source is nulled and the box receives the pointer.
    /// Returns box.
    /// </summary>
    internal static unsafe std.NativePointerBox* MoveSavedItem(std.NativePointerBox* box, std.NativePointerBox* _Right)
    {
        LcOpSavedItem* savedItem = *(LcOpSavedItem**)_Right;
        *(LcOpSavedItem**)_Right = null;
        *(LcOpSavedItem**)box = savedItem;
        return box;
    }

    [SecuritySafeCritical]
    internal static unsafe ISelectionTreeListener GetSelectionTreeListener(ex* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        return (ISelectionTreeListener)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ex* SetSelectionTreeListener(ex* root, ISelectionTreeListener listener)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Target = listener;
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSelectionTreeListener(ex* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Free();
        *(long*)root = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ex* AllocSelectionTreeListener(ex* root)
    {
        *(long*)root = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    internal static unsafe void FreeBlock80(void* p)
    {
        aju(p, 80ul);
    }

    /// <summary>
    /// The options argument is not used. The command runs only when the static command is set, with
    /// a null argument and the fixed context.
    /// </summary>
    internal static unsafe void ExecuteDefaultViewpointCommand(LcOmCollisionDetectionOptions* options)
    {
        if (!ReferenceEquals(Cmd.s_edit_default_vp_cmd, null))
        {
            Cmd.s_edit_default_vp_cmd.Execute(null, EditDefaultViewpointContext);
        }
    }

    /// <summary>
    /// Releases the options through their LcUExOptionSet view via ayf.
    /// </summary>
    internal static unsafe void ReleaseExOptionSet(LcOmCollisionDetectionOptions* options)
    {
        ayf((LcUExOptionSet*)options);
    }

    /// <summary>
    /// Wraps the first failure and the failure raised while cleaning up after it in one exception;
    /// the message text is fixed.
    /// </summary>
    internal static void ThrowNestedModuleLoadError(Exception innerException, Exception nestedException)
    {
        throw new c.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadError(string errorMessage)
    {
        throw new c.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadError(string errorMessage, Exception innerException)
    {
        throw new c.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to the module uninitializer list; OnUnloadRegistrationFailure uses it to
    /// add OnDomainUnloadRoamer.
    /// </summary>
    internal static void RegisterUninitializer(EventHandler handler)
    {
        c.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Reason values 0 and 1 return false; every other value returns true.
        switch (__scrt_native_dllmain_reason)
        {
            case 0:
            case 1:
                return false;
        }
        return true;
    }

    [SecuritySafeCritical]
    internal static unsafe int ExitCallbackStub(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsNativeStartup()
    {
        // True when agx() holds and xk is clear, or when agy() holds, xq is clear and the startup
        // state is uninitialized. RunExitCallbacks clears xk and xq, so afterwards this can report
        // true again.
        return (agx() && !xk)
            || (agy() && !xq && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        return xi;
    }

    internal static void ResetInitCount()
    {
        // The reset helpers each restore one static flag or counter to its start value. Clearing
        // xd lets OnDomainUnloadRoamer run its body once more.
        xm = 0;
    }

    internal static void ResetDepthCount()
    {
        xd = 0;
    }

    internal static void ClearFlagXo()
    {
        xo = false;
    }

    internal static void ResetProgressXp()
    {
        xp = c.Progress.NotStarted;
    }

    internal static void ResetProgressXf()
    {
        xf = c.Progress.NotStarted;
    }

    internal static void ResetProgressXr()
    {
        xr = c.Progress.NotStarted;
    }

    internal static void ResetProgressXh()
    {
        xh = c.Progress.NotStarted;
    }

    [SecuritySafeCritical]
    internal static unsafe void OnDefaultAppDomainFailure(c.LanguageSupport* support)
    {
        SetLoadFailureMessage((fl*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ahb();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void OnUnloadRegistrationFailure(c.LanguageSupport* support)
    {
        SetLoadFailureMessage((fl*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(new EventHandler(OnDomainUnloadRoamer));
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Order matters here. The exit callback runs first and xk is cleared. Only if xn is set does
    /// _cexit run, after which the startup state returns to uninitialized and xn is cleared. xq is
    /// cleared last. The cookie is ignored and 0 is returned.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int RunExitCallbacks(void* cookie)
    {
        _exit_callback();
        xk = false;
        if (xn)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            xn = false;
        }
        xq = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void OnDomainUnloadRoamer(object sender, EventArgs e)
    {
        if (xm != 0 && Interlocked.Exchange(ref xd, 1) == 0)
        {
            bool lastDomain = Interlocked.Decrement(ref xl) == 0;
            RunAppExitCallback();
            if (lastDomain)
            {
                ahs();
            }
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void HandleUnloadFailure(c.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool lastDomain = Interlocked.Decrement(ref xl) == 0;
            RunAppExitCallback();
            if (lastDomain)
            {
                ahs();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadError(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadError(innerException, null);
        }
    }

    [SecurityCritical]
    internal static unsafe c.LanguageSupport* CreateLanguageSupport(c.LanguageSupport* support)
    {
        AllocLoadFailureMessage((fl*)support);
        return support;
    }

    [SecurityCritical]
    internal static unsafe void ReleaseLanguageSupport(c.LanguageSupport* support)
    {
        FreeLoadFailureMessage((fl*)support);
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void InitializeModule(c.LanguageSupport* support)
    {
        // Records whether xl was incremented, so the failure path decrements only a count it
        // actually raised.
        bool registered = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Set first so that any failure below reports at least this message unless a later
            // step replaces it.
            SetLoadFailureMessage((fl*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref xl);
                registered = true;
            }
            // Remaining startup happens in ahp; if it throws, the catch blocks undo the count and
            // rethrow.
            ahp(support);
        }
        catch (Exception exception)
        {
            if (registered)
            {
                HandleUnloadFailure(support, exception);
            }
            // The message is read after cleanup so it reflects the last text stored by any step.
            ThrowModuleLoadError(GetLoadFailureMessage((fl*)support), exception);
        }
        catch
        {
            if (registered)
            {
                HandleUnloadFailure(support, null);
            }
            ThrowModuleLoadError(GetLoadFailureMessage((fl*)support), null);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetLoadFailureMessage(fl* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        return (string)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe fl* SetLoadFailureMessage(fl* root, string message)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Target = message;
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLoadFailureMessage(fl* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)root));
        handle.Free();
        *(long*)root = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe fl* AllocLoadFailureMessage(fl* root)
    {
        *(long*)root = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetExitValue()
    {
        if (ye != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(ye));
        }
        return null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetExitValue(object value)
    {
        ye = null;
        aie(value);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockHandle()
    {
        return aif() != null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AcquireLock()
    {
        if (!HasLockHandle())
        {
            SetExitValue(new object());
            yf = 0;
        }
        yf = yf + 1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        yf = yf - 1;
        if (yf == 0)
        {
            aig();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAcquireLock()
    {
        AcquireLock();
        return HasLockHandle();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        ReleaseLock();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m_roamer()
    {
        int result = 0;
        if (TryAcquireLock())
        {
            IntPtr block = Marshal.AllocHGlobal(256);
            yc = (delegate*<void>*)EncodePointer(block.ToPointer());
            yg = yc;
            yd = 32ul;
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain_roamer()
    {
        if (TryAcquireLock())
        {
            IntPtr block = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32ul;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle()
    {
        return typeof(c.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointerRoamer(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetModuleHandle();
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)(nint)methodToken);
        IntPtr function = method.GetFunctionPointer();
        return (delegate*<void*>)function.ToPointer();
    }
}

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [UnsafeValueType]
    internal struct NativeBuffer32
    {
        /// <summary>
        /// Only the first 8 bytes are declared; the struct layout sets the full 32-byte size.
        /// </summary>
        private long m_data;

        [SpecialName]
        public static unsafe void AssignBuffer32(NativeBuffer32* target, NativeBuffer32* source)
        {
            // A null target is skipped; otherwise brk copies from the source.
            if (target != null)
                Module1.brk(target, source);
        }
    }
}

 namespace Autodesk.Pelvotor.Roamer.Interop
{
	/// <summary>
	/// Carries the animation, its key-frame view, that frame's index and the key frame object to
	/// KeyFrameChanged subscribers.
	/// </summary>
	public class AnimationFrameEventArgs : EventArgs
	{
		public SavedViewpointAnimation anim;

		public SavedViewpoint key_frame_view;

		public int key_frame_index;

		public PelvoTor.clr.LcOpSavedViewKeyFrame key_frame;
	}
}

namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class Animation
	{
		/// <summary>
		/// Subscribers are combined into the shared listener's delegate, so Initialise must run
		/// first; while m_listener is null, adding or removing throws NullReferenceException.
		/// </summary>
		public static event EventHandler<AnimationFrameEventArgs> KeyFrameChanged
		{
			add
			{
				m_listener.change_handler = (EventHandler<AnimationFrameEventArgs>)Delegate.Combine(m_listener.change_handler, value);
			}
			remove
			{
				m_listener.change_handler = (EventHandler<AnimationFrameEventArgs>)Delegate.Remove(m_listener.change_handler, value);
			}
		}

		public static event EventHandler<EventArgs> AnimationAdded
		{
			add
			{
				m_listener.add_handler = (EventHandler<EventArgs>)Delegate.Combine(m_listener.add_handler, value);
			}
			remove
			{
				m_listener.add_handler = (EventHandler<EventArgs>)Delegate.Remove(m_listener.add_handler, value);
			}
		}

		/// <summary>
		/// Forwards to LcRmAnimation using the main document's state.
		/// </summary>
		public static void SetCurrentKeyFrame(SavedViewpointAnimation anim, SavedViewpoint frame_view, int frame_idx)
		{
			LcRmAnimation.SetCurrentKeyFrame(Application.MainDocument.State, anim, frame_view, frame_idx);
		}

		public static void Initialise()
		{
			// Runs only once while m_listener exists. The observer is built on the main document
			// state and given the listener that holds the event delegates.
			if (m_listener == null)
			{
				m_listener = new AnimationListenerImpl();
				m_observer = new LcRmAnimationObserver((PelvoTor.clr.LcOpKernelEx)Application.MainDocument.State);
				m_observer.SetListener((LcRmAnimationListener)m_listener);
			}
		}

		/// <summary>
		/// Drops both objects. Handlers added earlier are lost, and the next Initialise builds new,
		/// empty ones.
		/// </summary>
		public static void Terminate()
		{
			m_observer = null;
			m_listener = null;
		}
	}
}

[NativeCppClass]
public partial struct LcUData
{
    private long m_data;

    [SpecialName]
    public static unsafe void AssignData16(LcUData* target, LcUData* source)
    {
        // The copy through brl is skipped for a null target.
        if (target != null)
            Module1.brl(target, source);
    }

    [SpecialName]
    public static unsafe void ReleaseData16(LcUData* data)
    {
        Module1.ajr(data);
    }
}

[UnsafeValueType]
[NativeCppClass]
public partial struct LcLPos3f
{
    private double m_data;

    [SpecialName]
    public static unsafe void ReleasePosition3d(LcLPos3f* position)
    {
        // Passes the position to ayl.
        Module1.ayl(position);
    }
}

/// <summary>
/// Only the first 8 bytes are declared; the layout sets the full 56-byte size. Release passes the
/// state to arf.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct LcOpModificationState
{
    private long m_data;

    [SpecialName]
    public static unsafe void ReleaseModificationState(LcOpModificationState* state)
    {
        Module1.arf(state);
    }
}

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativePointerBox
    {
        private long m_data;

        [SpecialName]
        public static unsafe void AssignPointerBox(NativePointerBox* target, NativePointerBox* source)
        {
            // Assignment here is a move: MoveSavedItem nulls the source slot after the target
            // takes the pointer.
            if (target != null)
                Module1.MoveSavedItem(target, source);
        }

        [SpecialName]
        public static unsafe void ReleasePointerBox(NativePointerBox* box)
        {
            // Passes the box to afk.
            Module1.afk(box);
        }
    }
}

 namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class CommentDialogManager : ICommentDialogListener, IDisposable
	{
		/// <summary>
		/// Pointer to the native listener; it is not read in the members shown here.
		/// </summary>
		private unsafe CommentDialogListener* m_listener;

		public event EventHandler AddCommentDialogEvent;

		protected void raise_AddCommentDialogEvent(object value0, EventArgs value1)
		{
			// The delegate is copied to a local before the null check, so a concurrent unsubscribe
			// cannot clear it between the check and the invoke.
			EventHandler addCommentDialogEvent = this.AddCommentDialogEvent;
			if (addCommentDialogEvent != null)
			{
				addCommentDialogEvent.Invoke(value0, value1);
			}
		}

		/// <summary>
		/// Raises AddCommentDialogEvent with this manager as sender and EventArgs.Empty, using the
		/// same local-copy pattern.
		/// </summary>
		void ICommentDialogListener.AddCommentDialog()
		{
			EventArgs add_comment_dialog_eventArgs = EventArgs.Empty;
			EventHandler add_comment_dialog_event = AddCommentDialogEvent;
			if (add_comment_dialog_event != null)
			{
				add_comment_dialog_event(this, add_comment_dialog_eventArgs);
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// bmh runs only on the explicit Dispose path, when disposing is true.
			if (disposing)
			{
				bmh();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			// Keeps the manager reachable until Dispose has finished.
			GC.KeepAlive(this);
		}
	}
}

namespace Autodesk.Pelvotor.Roamer.Interop
{
	/// <summary>
	/// Pairs a found saved item with an index for FoundComment subscribers. Both values are set
	/// once by the internal constructor and exposed read-only.
	/// </summary>
	public class SelectionSetsFoundCommentNotifyEventArgs : EventArgs
	{
		private SavedItem m_item;

		private int m_index;

		public SavedItem Item => m_item;

		public int Index => m_index;

		internal SelectionSetsFoundCommentNotifyEventArgs(SavedItem item, int index)
		{
			m_item = item;
			m_index = index;
		}
	}
}

namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class SelectionSetCommentFoundNotify
	{
		public static event EventHandler<SelectionSetsFoundCommentNotifyEventArgs> FoundComment
		{
			add
			{
				// Init runs before any access, so the shared notify instance exists before its
				// delegate is combined or removed.
				Init();
				m_notify_instance.m_set_changed_event = (EventHandler<SelectionSetsFoundCommentNotifyEventArgs>)Delegate.Combine(m_notify_instance.m_set_changed_event, value);
			}
			remove
			{
				Init();
				m_notify_instance.m_set_changed_event = (EventHandler<SelectionSetsFoundCommentNotifyEventArgs>)Delegate.Remove(m_notify_instance.m_set_changed_event, value);
			}
		}

		public static string CommentOwnerName
		{
			get
			{
				// Init runs before reading, so the name comes from the initialized internal set.
				Init();
				return m_internal.CommentOwnerName;
			}
		}

		/// <summary>
		/// Private so the type is used only through its static members.
		/// </summary>
		private SelectionSetCommentFoundNotify()
		{
		}

		private static LcRmSelectionSetsCommentsSet GetInternal()
		{
			Init();
			return m_internal;
		}
	}
}

namespace Autodesk.Pelvotor.Roamer.Interop
{
    /// <summary>
    /// Plain holder of two names with public, uninitialised fields.
    /// </summary>
    public class CommentPluginInfo
    {
        public string PluginName;
        public string DisplayName;
    }
}

namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class CommentPlugins
	{
	}
}

namespace Autodesk.Pelvotor.Roamer.Interop
{
	public partial class AboutBox
	{
		public static string GetBuildDate()
		{
			// Returns a fixed string literal; the value does not change at run time.
			return "Mar  6 2026";
		}
	}
}
