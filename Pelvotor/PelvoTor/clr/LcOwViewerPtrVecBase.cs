/*
 * Manages a native vector of viewer pointers held as three pointers: start, finish and
 * end-of-storage. Size, Empty, Capacity, ItemAt, PopBack and Clear work on those pointers
 * directly, while PushBack, Find and Reserve hand the block, cast to LcUVoidPtrVector, to
 * NativeModule. The vector keeps viewer handles, and ItemAt returns each one in a new LcOwViewer
 * wrapper that does not own it. nwiCreator wraps an existing native vector after looking up a
 * factory by class name.
 */
namespace PelvoTor.clr
{
   using System;

   public class LcOwViewerPtrVecBase
         : NWBase
   {
      /// <summary>
      /// Builds an owned, empty vector: the three pointer fields are allocated in one block and set
      /// to null.
      /// </summary>
      public unsafe LcOwViewerPtrVecBase()
            : base( (ValueType)null )
      {
         unsafe
         {
            bool fail = true;
            try
            {
               // The block holds the three pointer fields: twelve bytes with 4-byte pointers,
               // twenty-four with 8-byte pointers.
               LcOwViewerPtrVecBaseNative* new_obj = (LcOwViewerPtrVecBaseNative*)NativeModule.MemoryAllocate( IntPtr.Size == 8 ? 24u : 12u, LcUMemory.Alignment.eDEFAULT );
               LcOwViewerPtrVecBaseNative* pThis = null;
               bool new_fail = true;
               try
               {
                  unsafe
                  {
                     // With start, finish and end-of-storage all null, Size and Capacity read 0
                     // and Empty reads true.
                     if( new_obj != null )
                     {
                        new_obj->M_pStart_pointer = null;
                        new_obj->M_pFinish_pointer = null;
                        new_obj->M_pEndOfStorage_pointer = null;
                        pThis = new_obj;
                        new_fail = false;
                     }
                     else
                     {
                        pThis = null;
                        new_fail = false;
                     }
                  }
               }
               finally
               {
                  // Stays true only if a field assignment throws; the block then goes back through
                  // DeleteViewerPtrVec and the exception carries on.
                  if( new_fail )
                  {
                     unsafe
                     {
                        NativeModule.DeleteViewerPtrVec( new_obj );
                     }
                  }
               }
               nwiInit( pThis, NWInit.EPtrType.eOWN, null );
               fail = false;
            }
            finally
            {
               // If nwiInit or an earlier step throws, the wrapper is disposed through the base
               // before the exception leaves the constructor.
               if( fail )
               {
                  base.Dispose( true );
               }
            }
         }
      }

      /// <summary>
      /// Wraps a vector that already exists without allocating; LcOwViewerPtrVec calls this with
      /// null and allocates its own block.
      /// </summary>
      public LcOwViewerPtrVecBase( ValueType init )
            : base( init )
      {
      }

      public static NWBase nwiFactory( ValueType init )
      {
         return new LcOwViewerPtrVecBase( init );
      }

      public unsafe Int32 Size()
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         unsafe
         {
            // Pointer difference between finish and start, counted in pointer slots of the
            // process's pointer size; three slots apart gives 3.
            Int32
                  tmp = (Int32)(pThis->M_pFinish_pointer - pThis->M_pStart_pointer);
            return tmp;
         }
      }

      /// <summary>
      /// A null viewer goes in as a null pointer, and ItemAt returns null for that slot later.
      /// </summary>
      public unsafe void PushBack( LcOwViewer x )
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         global::LcOwViewer* rhs = null;
         if( x != null )
         {
            rhs = (global::LcOwViewer*)x.Handle.ToPointer();
         }
         unsafe
         {
            NativeModule.VoidPtrVectorPushBack( (LcUVoidPtrVector*)pThis, rhs );
         }
         GC.KeepAlive( this );
      }

      /// <summary>
      /// The viewer in slot i (0 &lt;= i &lt; Size()); the wrapper does not own it.
      /// </summary>
      public unsafe LcOwViewer ItemAt( Int32 i )
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         // Takes slot i counted from the start pointer; i must lie within the range given in the
         // summary.
         global::LcOwViewer* item = pThis->M_pStart_pointer[i];
         // A new wrapper is made per call, so repeated calls for one slot give separate objects
         // over the same native viewer.
         return item == null ? null : new LcOwViewer( new NWInit( item, NWInit.EPtrType.eDOES_NOT_OWN, null ) );
      }

      public unsafe void PopBack()
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         // Steps finish back one slot and leaves the removed pointer and its viewer alone; Size 3
         // becomes 2. Call it only while Empty is false.
         pThis->M_pFinish_pointer = pThis->M_pFinish_pointer - 1;
         GC.KeepAlive( this );
      }

      public unsafe bool Empty()
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         bool
             tmp = pThis->M_pStart_pointer == pThis->M_pFinish_pointer;
         return tmp;
      }

      public unsafe Int32 Find( LcOwViewer to_find )
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         global::LcOwViewer* rhs = null;
         if( to_find != null )
         {
            rhs = (global::LcOwViewer*)to_find.Handle.ToPointer();
         }
         Int32
             tmp = NativeModule.VoidPtrVectorFind( (LcUVoidPtrVector*)pThis, rhs );
         GC.KeepAlive( this );
         return tmp;
      }

      public unsafe void Clear()
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         // Size drops to 0 but Capacity stays: Size 2 and Capacity 4 become 0 and 4. No stored
         // viewer is released.
         pThis->M_pFinish_pointer = pThis->M_pStart_pointer;
         GC.KeepAlive( this );
      }

      public unsafe void Reserve( Int32 n )
      {
         nwiRuntimeChecks( false );
         // Hands n to the native helper unchanged; this code does not modify Size.
         NativeModule.VoidPtrVectorReserve( (LcUVoidPtrVector*)NativePtr, n );
         GC.KeepAlive( this );
      }

      public unsafe Int32 Capacity()
      {
         nwiRuntimeChecks( false );
         LcOwViewerPtrVecBaseNative* pThis = NativePtr;
         // Same slot count as Size, measured up to the end of storage; four slots give
         // 4.
         Int32
             tmp = (Int32)(pThis->M_pEndOfStorage_pointer - pThis->M_pStart_pointer);
         return tmp;
      }

      /// <summary>
      /// Same steps as the other nwiCreator methods. A null pointer returns null, and the manager
      /// survives only for eDOES_NOT_OWN and eREF. The object's own class name is tried before the
      /// name in ptr_name, each taken two characters past ptr_name and prefixed with PelvoTor.clr.
      /// </summary>
      public static unsafe LcOwViewerPtrVecBase nwiCreator( IntPtr ptr_in
                                                          , SByte* ptr_name
                                                          , NWInit.EPtrType ptr_type
                                                          , IObjectManager manager )
      {
         #region		1.650  - ?Body?
         unsafe
         {
            LcOwViewerPtrVecBaseNative* real_ptr = (LcOwViewerPtrVecBaseNative*)ptr_in.ToPointer();
            if( real_ptr == null )
               return null; // PointerChecking

            switch( ptr_type )
            {
               case NWInit.EPtrType.eDOES_NOT_OWN:
               {
               }
               break;

               case NWInit.EPtrType.eREF:
               {
               }
               break;

               default:
               {
                  manager = null;
               }
               break;
            }

            // 0.0  - Convert Name
            string cs_name = new string( NativeModule.GetRuntimeClassName( real_ptr, ptr_name + 2 ) );
            string csname;
            csname = "PelvoTor.clr.";
            csname = csname + cs_name;
            string cxxname;
            cxxname = "PelvoTor.clr.";
            cs_name = new string( ptr_name + 2 );
            cxxname = cxxname + cs_name;

            // 0.1  - Fill Out Init 
            NWInit
                init;
            init.m_nwi_ptr = real_ptr;
            init.m_nwi_ptr_type = ptr_type;
            init.m_nwi_manager = manager;

            // 0.2  - Get it
            NWBase
                ret = FactoryDict.Factory( csname, init );
            // The ptr_name version of the name is used only when the object's name finds no
            // factory; null if neither does.
            if( ret == null )
            {
               ret = FactoryDict.Factory( cxxname, init );
               if( ret == null )
               {
                  return null;
               }
            }
            // Whatever factory matched must build an LcOwViewerPtrVecBase or a subclass such as
            // LcOwViewerPtrVec; anything else makes the cast throw InvalidCastException.
            return (LcOwViewerPtrVecBase)ret;
         }
         #endregion		1.650  - ?Body?
      }

      public override bool Equals( Object obj )
      {
         return false;
      }

      public override void nwAssign( Object obj )
      {
      }

      public override Object nwCopy()
      {
         return null;
      }

      public override System.String nwType()
      {
         return "LcOwViewerPtrVecBase";
      }

      #region 1.510  <NWBase Code Wrappers>
      /// <summary>
      /// Reads the base's stored pointer as the three-pointer layout that every vector method here
      /// relies on.
      /// </summary>
      protected unsafe LcOwViewerPtrVecBaseNative* nwiXPtr()
      {
         return (LcOwViewerPtrVecBaseNative*)m_nwi_ptr;
      }

      protected unsafe LcOwViewerPtrVecBaseNative* NativePtr
      {
         get
         {
            return nwiXPtr();
         }
      }

      void OnDestroy()
      {
         // eDOES_NOT_OWN
         wrapper_cleanup( false );
      }

      /// <summary>
      /// Runs when the object is finalized: eDOES_NOT_OWN leads to LorravexException, any other
      /// type to wrapper_cleanup(true).
      /// </summary>
      void OnFinalize()
      {
         if( (NWInit.EPtrType.eDOES_NOT_OWN) == m_nwi_ptr_type )
         {
            throw new LorravexException( "Internal error: !LcOwViewerPtrVecBase"
                                      + " should be supressed for eDOES_NOT_OWN" );
         }
         // 2.0  - ALWAYS delete it
         {
            wrapper_cleanup( true );
         }
      }

      /// <summary>
      /// Even if OnDestroy or OnFinalize throws, the finally blocks still call base.Dispose with
      /// the same flag.
      /// </summary>
      protected override void Dispose( bool explicit_dispose )
      {
         if( explicit_dispose )
         {
            try
            {
               OnDestroy();
            }
            finally
            {
               base.Dispose( true );
            }
         }
         else
         {
            try
            {
               OnFinalize();
            }
            finally
            {
               base.Dispose( false );
            }
         }
      }
      #endregion 1.510  <NWBase Code Wrappers>
   }
}
