/*
 * Wraps native objects as managed NativeHandle subclasses so managed code can pass them to, and
 * get them back from, the exports on Module1. Most classes repeat one pattern: a protected
 * constructor that takes a NativeHandleInit by ref, an InternalFactory that builds the instance
 * and calls GetOwnership on it, an InternalCreator that turns a raw IntPtr into a wrapper, and a
 * GetNativePtr that reads the stored handle back as a typed pointer. Instance methods call
 * RuntimeChecks, fetch the native pointer, call a Module1 export, and then call GC.KeepAlive on
 * the managed wrappers they used. Static members forward straight to Module1 and need no instance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmAnimationObserver : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Only InternalFactory calls this constructor; it hands the init record to the base class.
        /// It is hidden from editor completion and the analyzer warning about passing by reference
        /// is suppressed, because the base constructor also takes the init record by ref.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmAnimationObserver(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // The new wrapper is built from the caller's init record; GetOwnership is called on it
            // before it is returned, so callers only ever receive it after that step.
            LcRmAnimationObserver inst = new LcRmAnimationObserver(ref reserved);
            // Runs on the finished wrapper rather than inside the constructor, so a derived type's
            // constructor has completed by the time this call sees the object.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
        /// </summary>
        public override bool IsReadOnly
        {
            // Marshals the bool as a single byte, so native callers read 1 for true and 0 for
            // false instead of a four-byte value.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // This wrapper reports itself as modifiable no matter what state the native object
                // is in; every class in this file returns false here.
                return false;
            }
        }

        /// <summary>
        /// Hides the base GetNativePtr and returns the same handle cast to the native
        /// LcRmAnimationObserver type, so callers need no cast of their own.
        /// </summary>
        internal new unsafe global::LcRmAnimationObserver* GetNativePtr()
        {
            // Reads the native address that NativeHandleImpl holds for this wrapper; the pointer
            // is only as valid as that stored handle.
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            // Keeps this wrapper reachable until the handle has been read, so the collector cannot
            // finalize it while the raw pointer is being taken.
            GC.KeepAlive( this );
            return (global::LcRmAnimationObserver*)ret;
        }

        /// <summary>
        /// Passes the listener's native pointer, or a null pointer when listener is null, to
        /// Module1.bfy together with this observer's pointer. A disposed listener is rejected with
        /// ArgumentException before the native call, so it is never made.
        /// </summary>
        internal unsafe                         void SetListener(LcRmAnimationListener listener)
        {
            
            // Runs the shared pre-call checks on this wrapper before its native pointer is fetched
            // on the next line.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
    global::LcRmAnimationObserver* p = GetNativePtr();

            // A null listener is allowed and takes the null-pointer path below; only a listener
            // that is non-null and already disposed throws.
            if (listener != null && listener.IsDisposed) {
                throw new ArgumentException("Argument 'listener' has been Disposed", "listener");
                
            }
            
    // Starts as null so that a null listener reaches the native call as a null pointer and not as
    // an uninitialised value.
    global::LcRmAnimationListener* p_listener = null;
            
            if(listener != null)
            {
                // Reads the raw handle of the managed listener and casts it to the native listener
                // type.
                p_listener = (global::LcRmAnimationListener*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(listener).ToPointer();
            }
            
            // Both pointers were read before this call; the KeepAlive calls that follow stop
            // either wrapper from being collected, and its handle released, while the native side
            // is still using them.
            Module1.bfy(p, p_listener);
            // Without this, listener could become unreachable once its handle has been read, even
            // though bfy is still running.
            GC.KeepAlive( listener );
            GC.KeepAlive( this );
        }
    }

    public partial class LcRmAnimation : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected and reached only through InternalFactory, which needs a valid init record.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmAnimation(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // Builds the wrapper from the init record and then calls GetOwnership on it, the same
            // two steps every factory in this file uses.
            LcRmAnimation inst = new LcRmAnimation(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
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
        /// Adopts an existing native LcRmAnimation given as an IntPtr. The ownership and parent
        /// values are stored in the init record, and the result is built through InternalFactory so
        /// that GetOwnership runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmAnimation InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmAnimation* pAdopted = (global::LcRmAnimation*)handleIn.ToPointer();
            // A zero handle gives null instead of a wrapper around a null pointer, so callers must
            // check for null.
            if(pAdopted == null)
            {
                return null;
            }
            // The init record carries the raw pointer together with the caller's ownership and
            // parent values unchanged.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            // The cast cannot fail, because this class's own InternalFactory constructs an
            // LcRmAnimation.
            return (LcRmAnimation)LcRmAnimation.InternalFactory(ref init);
        }

        /// <summary>
        /// Returns this wrapper's handle typed as the native LcRmAnimation, hiding the untyped base
        /// version.
        /// </summary>
        internal new unsafe global::LcRmAnimation* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmAnimation*)ret;
        }


    }


    /// <summary>
    /// Apart from the shared wrapper plumbing, every member here is static and forwards to a
    /// Module1 export, so no instance or native pointer is needed for the tag calls.
    /// </summary>
    public class LcRmViewpointComments  : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmViewpointComments(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmViewpointComments inst = new LcRmViewpointComments(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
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
        /// Turns a raw native pointer into a wrapper; IntPtr.Zero yields null and any other value
        /// is wrapped with the given ownership and parent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmViewpointComments InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmViewpointComments* pAdopted = (global::LcRmViewpointComments*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            // Goes through InternalFactory, not the constructor, so that GetOwnership is called on
            // the new wrapper.
            return (LcRmViewpointComments)LcRmViewpointComments.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmViewpointComments* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmViewpointComments*)ret;
        }


    
        /// <summary>
        /// Takes no arguments and returns nothing; it only calls Module1.bfv.
        /// </summary>
        public static  void Destroy()       {     Module1.bfv();       }
        /// <summary>
        /// Returns the ulong from Module1.bfu unchanged; GetMinTagId below does the same with
        /// Module1.bft.
        /// </summary>
        public static  ulong GetMaxTagId()            {   return Module1.bfu();       }
        public static  ulong GetMinTagId()            {   return Module1.bft();       }
        /// <summary>
        /// The id is passed to Module1.bfs as is, with no range check against GetMinTagId or
        /// GetMaxTagId on the managed side.
        /// </summary>
        public static  void SetCurrentTagId(ulong id)        {                       Module1.bfs(id);         GC.KeepAlive(id);    }
        public static  ulong GetCurrentTagId()        {   return Module1.bfr();       }
        /// <summary>
        /// These five tag calls take no arguments and return nothing, so they keep no managed state
        /// between calls; each one only calls its Module1 export.
        /// </summary>
        public static  void OnTagNext()     {     Module1.bfq();       }
        public static  void OnTagPrev()     {     Module1.bfp();       }
        public static  void OnTagCurrent()  {     Module1.bfo();       }
        public static  void OnTagFirst()    {     Module1.bfn();       }
        public static  void OnTagLast()     {     Module1.bfm();       }
    }

    public partial class LcRmLinks  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected constructor used only by InternalFactory below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmLinks(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmLinks inst = new LcRmLinks(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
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
        /// Same adoption path as the other wrappers: a zero handle returns null, and any other
        /// handle is wrapped with the ownership and parent the caller supplies.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmLinks InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmLinks* pAdopted = (global::LcRmLinks*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            return (LcRmLinks)LcRmLinks.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmLinks* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmLinks*)ret;
        }


    
        /// <summary>
        /// Validates and converts three optional managed objects and one window handle, then passes
        /// all four pointers to Module1.bfc in a single call. Each of state, current_item and link
        /// may be null and then arrives as a null pointer; a disposed argument throws
        /// ArgumentException before any native call is made.
        /// </summary>
        internal static unsafe void AddAttachPoint(nint capture_wnd, PelvoTor.clr.LcOmWin32KernelEx state, Autodesk.Pelvotor.Api.ModelItem current_item, Autodesk.Pelvotor.Api.Hyperlink link)
        {
            
            // state is treated as disposed when its Handle is IntPtr.Zero, which differs from the
            // IsDisposed test used for current_item and link.
            if (state != null && state.Handle == IntPtr.Zero) {
                throw new ArgumentException("Argument 'state' has been Disposed", "state");
                
            }
            
    // Left null when state is null, so the native call receives a null pointer for it.
    global::LcOmWin32KernelEx* p_state = null;
            
            if(state != null)
            {
                p_state = (global::LcOmWin32KernelEx*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(state).ToPointer();
            }


            // Checked only after state has been validated; if several arguments are disposed, the
            // exception names the first one in parameter order.
            if (current_item != null && current_item.IsDisposed) {
                throw new ArgumentException("Argument 'current_item' has been Disposed", "current_item");
                
            }
            
    global::LcOaModelItem* p_current_item = null;
            
            if(current_item != null)
            {
                p_current_item = (global::LcOaModelItem*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(current_item).ToPointer();
            }


            // Last of the three checks; once this passes, every argument is either null or has a
            // handle to read.
            if (link != null && link.IsDisposed) {
                throw new ArgumentException("Argument 'link' has been Disposed", "link");
                
            }
            
    global::LcOaURLDef* p_link = null;
            
            if(link != null)
            {
                p_link = (global::LcOaURLDef*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(link).ToPointer();
            }


            // The window handle is converted from nint to an untyped pointer and then to HWND__*
            // in the call below, with no check for zero.
            void* p_capture_wnd = (void*)capture_wnd;
            // All four pointers are read before this call and the KeepAlive lines after it keep
            // their wrappers reachable until it returns.
            Module1.bfc((HWND__*)p_capture_wnd, p_state, p_current_item, p_link);
            // The wrappers that follow are what must stay alive; their handles must outlive the
            // native call.
            GC.KeepAlive( capture_wnd );
            GC.KeepAlive( state );
            GC.KeepAlive( current_item );
            GC.KeepAlive( link );
        }
    }


    public partial class LcRmMeasureTools  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected constructor for the measure tools wrapper, used only by InternalFactory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmMeasureTools(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmMeasureTools inst = new LcRmMeasureTools(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmMeasureTools InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmMeasureTools* pAdopted = (global::LcRmMeasureTools*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            return (LcRmMeasureTools)LcRmMeasureTools.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmMeasureTools* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmMeasureTools*)ret;
        }


    
        /// <summary>
        /// Initialise, Terminate and IsInitialised are static pass-throughs to Module1; the wrapper
        /// keeps no managed state of its own, so IsInitialised reports only what Module1.bex
        /// returns.
        /// </summary>
        public static  void Initialise()               {         Module1.bez();         }
        public static  void Terminate()                {         Module1.bey();         }
        /// <summary>
        /// The bool comes back from Module1.bex and is marshalled as one byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static  bool IsInitialised()            {   return Module1.bex();        }
    }

    public partial class LcRmQuickProperties  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected constructor for the quick properties wrapper; this class adds nothing beyond
        /// the shared plumbing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmQuickProperties(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmQuickProperties inst = new LcRmQuickProperties(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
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
        /// A zero handle returns null; any other handle is wrapped with the caller's ownership and
        /// parent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmQuickProperties InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmQuickProperties* pAdopted = (global::LcRmQuickProperties*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            return (LcRmQuickProperties)LcRmQuickProperties.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmQuickProperties* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmQuickProperties*)ret;
        }


    }

    public partial class LcRmRules  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected constructor for the rules wrapper, reached only through InternalFactory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmRules(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmRules inst = new LcRmRules(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmRules InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmRules* pAdopted = (global::LcRmRules*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            return (LcRmRules)LcRmRules.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmRules* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmRules*)ret;
        }


    
        /// <summary>
        /// Looks up a plugin by index through Module1.bej and wraps the returned pointer.
        /// plugin_idx is passed on unchanged, with no bounds check on the managed side.
        /// </summary>
        public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin GetPlugin(int plugin_idx)
        {
            
    // The returned pointer is typed as LcOpRulePlugin and is handed to that type's creator without
    // a null check here.
    global::LcOpRulePlugin* ret = Module1.bej(plugin_idx);
            GC.KeepAlive( plugin_idx );
            // Marks the native plugin as externally owned and gives it no parent, so the wrapper
            // is not tied to any rules instance.
            return Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin.InternalCreator((IntPtr)ret, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ExternalOwner, null);
        }
    }

    /// <summary>
    /// The only class in this file that overrides InternalWR; its item access methods return data
    /// read through Module1.
    /// </summary>
    public class LcRmSelectionInspectorItem  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Builds a weak reference handle for this object by passing its native pointer, viewed as
        /// an LcUWeakReferenceTarget, to Module1.ajt.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
	
            // The native item pointer is cast to the weak reference target type before the call;
            // the handle comes back as a void pointer to match the base signature.
            LcUWeakReferenceHandle* ret = Module1.ajt((LcUWeakReferenceTarget*)GetNativePtr());
            GC.KeepAlive( this );
            return ret;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionInspectorItem(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmSelectionInspectorItem inst = new LcRmSelectionInspectorItem(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmSelectionInspectorItem InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmSelectionInspectorItem* pAdopted = (global::LcRmSelectionInspectorItem*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            return (LcRmSelectionInspectorItem)LcRmSelectionInspectorItem.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmSelectionInspectorItem* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmSelectionInspectorItem*)ret;
        }
    
        /// <summary>
        /// The bool from Module1.beg is returned as is and marshalled as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public                                         unsafe bool GetIsChildItem()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            
    // The native pointer is read just before the call, and GC.KeepAlive after it holds this
    // wrapper until the call returns.
    bool ret = Module1.beg(GetNativePtr());
            GC.KeepAlive( this );
            return ret;

        }
        /// <summary>
        /// Returns a ModelItem wrapper for the item behind this inspector entry, with this instance
        /// set as its parent.
        /// </summary>
        public                                                unsafe Autodesk.Pelvotor.Api.ModelItem GetItem()
        {
            // Passes true as the second argument here, where the other instance methods in this
            // file pass false.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            // Chains two exports: Module1.bef is given this object's pointer, its result is passed
            // to Module1.azn, and that result becomes the handle for the new ModelItem.
            return Autodesk.Pelvotor.Api.ModelItem.InternalCustomCreator((IntPtr)Module1.azn(Module1.bef(GetNativePtr())), this);
        }
    }

    public partial class LcRmSelectionInspector  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected constructor for the selection inspector wrapper, used only by InternalFactory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionInspector(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmSelectionInspector inst = new LcRmSelectionInspector(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }

        /// <summary>
        /// Determines if this instance can be modified
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static  new unsafe LcRmSelectionInspector InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            global::LcRmSelectionInspector* pAdopted = (global::LcRmSelectionInspector*)handleIn.ToPointer();
            if(pAdopted == null)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit(pAdopted, ownership, parent);
            return (LcRmSelectionInspector)LcRmSelectionInspector.InternalFactory(ref init);
        }

        internal new unsafe global::LcRmSelectionInspector* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmSelectionInspector*)ret;
        }


    
        /// <summary>
        /// Static pass-throughs to Module1 exports, with the same shape as the measure tools trio
        /// and no managed state.
        /// </summary>
        public static  void Initialise()               {         Module1.bee();         }
        public static  void Terminate()                {         Module1.bed();         }
        [return: MarshalAs(UnmanagedType.U1)]
        public static  bool IsInitialised()            {   return Module1.bec();        }
        /// <summary>
        /// Fetches the entry at index from Module1.bdy and wraps it. index is not checked here, and
        /// a null native result gives null through InternalCreator.
        /// </summary>
        public                                                unsafe LcRmSelectionInspectorItem GetSelectionInspectorItem(int index)
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            
    // The native pointer is read inside the argument list, and the call runs before this wrapper
    // is passed as the parent below, which keeps it referenced for the rest of the method.
    global::LcRmSelectionInspectorItem* ret = Module1.bdy(GetNativePtr(),index);
            GC.KeepAlive( index );
            // The entry is marked as externally owned and this inspector is recorded as its
            // parent.
            return LcRmSelectionInspectorItem.InternalCreator((System.IntPtr)ret, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.ExternalOwner, this);

        }
        /// <summary>
        /// Runs the checks, then hands this inspector's pointer to Module1.bdx; there is no
        /// argument and no return value.
        /// </summary>
        public                                                unsafe void MakeSelectionInspectorCollection()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

            Module1.bdx(GetNativePtr());
            GC.KeepAlive( this );

        }
        /// <summary>
        /// Mirrors the method above but calls Module1.bdw; both keep this wrapper alive until their
        /// native call returns.
        /// </summary>
        public                                                unsafe void ClearSelectionInspectorCollection()
        {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

            Module1.bdw(GetNativePtr());
            GC.KeepAlive( this );

        }
    }
    
    public partial class LcRmSelectionSetsFoundCommentNotify  : Autodesk.Pelvotor.Api.NativeHandle
    {
        /// <summary>
        /// Protected constructor; this class has no InternalCreator, so it is only built through
        /// InternalFactory with an init record the caller already holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcRmSelectionSetsFoundCommentNotify(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Interop factory method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcRmSelectionSetsFoundCommentNotify inst = new LcRmSelectionSetsFoundCommentNotify(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(inst);
            return inst;
        }


        /// <summary>
        /// Determines if this instance can be modified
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
        /// Returns the stored handle typed as the native notify object; as in every GetNativePtr
        /// here, GC.KeepAlive holds the wrapper until the handle has been read.
        /// </summary>
        internal new unsafe global::LcRmSelectionSetsFoundCommentNotify* GetNativePtr()
        {
            void* ret = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive( this );
            return (global::LcRmSelectionSetsFoundCommentNotify*)ret;
        }
    }
    
    
    
}
