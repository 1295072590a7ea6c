/*
 * Exposes three native animation classes to managed code through P/Invoke calls into
 * pelvotor.animator.clr.l64.dll: a player for saved-view animations, an observer of those
 * animations, and a root folder. Each instance method calls nwiRuntimeChecks(false) first, then
 * passes NativePtr, the base class's m_nwi_ptr cast to the native type, as the first argument of
 * an exported function named after the class and method. Managed wrapper arguments reach native
 * code as their Handle, or as a null pointer when the argument is null. Disposal in every class
 * goes through wrapper_cleanup and always ends in base.Dispose, even if cleanup throws.
 */
namespace PelvoTor.clr
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wraps a native saved-view player: it seeks within and reports the position and duration of
    /// an animation, and forwards slider events.
    /// </summary>
    public class LcAnSavedViewPlayer : LcOpStateWatcher
    {

         public LcAnSavedViewPlayer(ValueType init):
             base(init)
        {

        }

        /// <summary>
        /// Hides the base class's static factory of the same name, so creation through this type
        /// builds this subclass from the same init value and hands it back as NWBase.
        /// </summary>
        new public static NWBase nwiFactory(ValueType init)
        {
            LcAnSavedViewPlayer o = new LcAnSavedViewPlayer(init);
            return (NWBase)o;
        }

        /// <summary>
        /// U1 marshals the native return as a one-byte bool rather than the four-byte Win32 BOOL
        /// that the marshaller uses by default.
        /// </summary>
        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool  LcAnSavedViewPlayer_RegisterNotify(void* __NWXthis , void* notify );

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool RegisterNotify(LcAnSavedViewPlayerNotify notify )
        {
            nwiRuntimeChecks(false);
            // The cast to object makes the null test skip any overloaded == operator, so a null
            // notify is sent as a null pointer and never has its Handle read.
            return LcAnSavedViewPlayer_RegisterNotify( NativePtr , ((object)notify== null)?null:(void*)notify.Handle );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool  LcAnSavedViewPlayer_SetSavedViewAnimation(void* __NWXthis , void* activeAnim );

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetSavedViewAnimation(LcOpAnimView activeAnim )
        {
            nwiRuntimeChecks(false);
            // Handle is read through NWBase, and a null activeAnim is sent as a null pointer.
            return LcAnSavedViewPlayer_SetSavedViewAnimation( NativePtr , ((object)activeAnim== null)?null:(void*)((NWBase)activeAnim).Handle );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern unsafe double  LcAnSavedViewPlayer_GetPosition(void* __NWXthis );

        /// <summary>
        /// Returns the native position as a double, in whatever unit the native side uses, which
        /// GetDuration and SetPosition presumably share.
        /// </summary>
        public unsafe double GetPosition()
        {
            nwiRuntimeChecks(false);
            return LcAnSavedViewPlayer_GetPosition( NativePtr );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern unsafe double  LcAnSavedViewPlayer_GetDuration(void* __NWXthis );

        public unsafe double GetDuration()
        {
            nwiRuntimeChecks(false);
            return LcAnSavedViewPlayer_GetDuration( NativePtr );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool  LcAnSavedViewPlayer_SetPosition(void* __NWXthis , double pos );

        /// <summary>
        /// The result is the native call's success flag, passed back unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetPosition(double pos )
        {
            nwiRuntimeChecks(false);
            return LcAnSavedViewPlayer_SetPosition( NativePtr , pos );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern unsafe void  LcAnSavedViewPlayer_SliderMouseDown(void* __NWXthis );

        /// <summary>
        /// Only forwards the event; any state it sets lives on the native side.
        /// </summary>
        public unsafe void SliderMouseDown()
        {
            nwiRuntimeChecks(false);
            LcAnSavedViewPlayer_SliderMouseDown( NativePtr );
            // Keeps this wrapper reachable until the native call has returned, so a finalizer
            // cannot release the native object while it is still in use.
            GC.KeepAlive(this);
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern unsafe void  LcAnSavedViewPlayer_SliderMouseUp(void* __NWXthis );

        public unsafe void SliderMouseUp()
        {
            nwiRuntimeChecks(false);
            LcAnSavedViewPlayer_SliderMouseUp( NativePtr );
            GC.KeepAlive(this);
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern unsafe void  LcAnSavedViewPlayer_OnHScroll(void* __NWXthis , double currentPos );

        /// <summary>
        /// currentPos goes to native code as given, with no range check here.
        /// </summary>
        public unsafe void OnHScroll(double currentPos )
        {
            nwiRuntimeChecks(false);
            LcAnSavedViewPlayer_OnHScroll( NativePtr , currentPos );
            GC.KeepAlive(this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return false;
        }
        public override void nwAssign(object obj)
        {
        }

        public override object nwCopy()
        {
            return null;
        }


        /// <summary>
        /// Returns a fixed type tag that matches the class name.
        /// </summary>
        public override string nwType()
        {
            return "LcAnSavedViewPlayer";
        }

        /// <summary>
        /// Reinterprets the untyped pointer held by the base class as the native player type, with
        /// no check that it is non-null or of that type.
        /// </summary>
        protected unsafe global::LcAnSavedViewPlayer* nwiXPtr()
        {
            return (global::LcAnSavedViewPlayer* )m_nwi_ptr;
        }

        /// <summary>
        /// The pointer handed as the first argument to every instance import in this class.
        /// </summary>
        protected unsafe global::LcAnSavedViewPlayer* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        /// <summary>
        /// Runs on the disposing == true path and passes false to wrapper_cleanup.
        /// </summary>
        private void nwi_dispose_unmanaged()
        {
            wrapper_cleanup(false);
        }

        /// <summary>
        /// Runs on the disposing == false path and passes true to wrapper_cleanup.
        /// </summary>
        private void nwi_dispose_managed()
        {
            // A wrapper whose pointer type is eDOES_NOT_OWN is expected never to reach this path;
            // if it does, an exception is raised and no cleanup happens.
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type )
                throw new LorravexException("Internal error: !LcAnSavedViewPlayer should be supressed for eDOES_NOT_OWN");

            wrapper_cleanup(true);
        }

        /// <summary>
        /// Each branch cleans up its own native state first, and the finally block makes
        /// base.Dispose run with the same flag even when cleanup throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    nwi_dispose_unmanaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    nwi_dispose_managed();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
 
    }

    /// <summary>
    /// Wraps a native observer of animation controllers; it adds no native calls of its own beyond
    /// what its base provides, only a type tag, a typed pointer and disposal.
    /// </summary>
    public class LcAnSavedViewAnimObserver : LcOpAnimationControllerObserver
    {

         public LcAnSavedViewAnimObserver(ValueType init):
             base(init)
        {

        }

        /// <summary>
        /// Hides the base factory so creation through this type yields the observer subclass.
        /// </summary>
        new public static NWBase nwiFactory(ValueType init)
        {
            LcAnSavedViewAnimObserver o = new LcAnSavedViewAnimObserver(init);
            return (NWBase)o;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return false;
        }
        public override void nwAssign(object obj)
        {
        }

        public override object nwCopy()
        {
            return null;
        }


        public override string nwType()
        {
            return "LcAnSavedViewAnimObserver";
        }

        /// <summary>
        /// Casts the base class's stored pointer to the native observer type without checking it.
        /// </summary>
        protected unsafe global::LcAnSavedViewAnimObserver* nwiXPtr()
        {
            return (global::LcAnSavedViewAnimObserver* )m_nwi_ptr;
        }

        protected unsafe global::LcAnSavedViewAnimObserver* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        private void nwi_dispose_unmanaged()
        {
            wrapper_cleanup(false);
        }

        /// <summary>
        /// Raises an exception instead of cleaning up when the wrapper does not own its native
        /// object.
        /// </summary>
        private void nwi_dispose_managed()
        {
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type )
                throw new LorravexException("Internal error: !LcAnSavedViewAnimObserver should be supressed for eDOES_NOT_OWN");

            wrapper_cleanup(true);
        }

        /// <summary>
        /// Uses the same order as the player: its own cleanup first, then base.Dispose in a finally
        /// block.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    nwi_dispose_unmanaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    nwi_dispose_managed();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Wraps a native root folder. Three static calls manage native state that belongs to the class
    /// as a whole, and one instance call reports a time.
    /// </summary>
    public class LcAnRootFolder : LcOpFolderItem
    {

         public LcAnRootFolder(ValueType init):
             base(init)
        {

        }

        new public static NWBase nwiFactory(ValueType init)
        {
            LcAnRootFolder o = new LcAnRootFolder(init);
            return (NWBase)o;
        }

        /// <summary>
        /// These three imports take no instance pointer, and their wrappers skip nwiRuntimeChecks,
        /// so they can be called before any LcAnRootFolder wrapper exists.
        /// </summary>
        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern  void  LcAnRootFolder_Initialise();

        public static void Initialise()
        {
            LcAnRootFolder_Initialise(  );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern  void  LcAnRootFolder_Terminate();

        public static void Terminate()
        {
            LcAnRootFolder_Terminate(  );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern  bool  LcAnRootFolder_IsInitialised();

        /// <summary>
        /// Reports the native initialisation flag as a one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return LcAnRootFolder_IsInitialised(  );
        }

        [DllImport("pelvotor.animator.clr.l64.dll"), System.Runtime.CompilerServices.SuppressUnmanagedCodeSecurity]
        private static extern unsafe double  LcAnRootFolder_GetLongestTime(void* __NWXthis );

        /// <summary>
        /// Unlike the static calls, this one needs a live wrapper and passes NativePtr as its
        /// instance.
        /// </summary>
        public unsafe double GetLongestTime()
        {
            nwiRuntimeChecks(false);
            return LcAnRootFolder_GetLongestTime( NativePtr );
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return false;
        }
        public override void nwAssign(object obj)
        {
        }

        public override object nwCopy()
        {
            return null;
        }


        public override string nwType()
        {
            return "LcAnRootFolder";
        }

        /// <summary>
        /// Casts the stored pointer to the native root-folder type without checking it.
        /// </summary>
        protected unsafe global::LcAnRootFolder* nwiXPtr()
        {
            return (global::LcAnRootFolder* )m_nwi_ptr;
        }

        protected unsafe global::LcAnRootFolder* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        private void nwi_dispose_unmanaged()
        {
            wrapper_cleanup(false);
        }

        /// <summary>
        /// Refuses to clean up a wrapper whose pointer type is eDOES_NOT_OWN and raises an
        /// exception.
        /// </summary>
        private void nwi_dispose_managed()
        {
            if( NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type )
                throw new LorravexException("Internal error: !LcAnRootFolder should be supressed for eDOES_NOT_OWN");

            wrapper_cleanup(true);
        }

        /// <summary>
        /// Same disposal order as the other classes: cleanup runs first, then base.Dispose runs in
        /// a finally block with the same flag.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    nwi_dispose_unmanaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    nwi_dispose_managed();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

}
