/*
 * Manages a native vector of document pointers laid out as start, finish and end-of-storage
 * pointers. Size, Empty, Capacity, ItemAt, PopBack and Clear read or move those pointers directly.
 * PushBack, Find and Reserve pass the block, viewed as an LcUVoidPtrVector, to NativeModule.
 * Pushing a document stores its native handle, and items come back as new non-owning LcOwDocument
 * wrappers, so the vector holds pointers rather than the documents. nwiCreator builds a wrapper
 * for an existing native vector by class name.
 */
namespace PelvoTor.clr
{
   using System;

   public class LcOwDocumentPtrVecBase
         : NWBase
   {
      /// <summary>
      /// Allocates a block for the three pointers and sets all of them to null, giving an empty
      /// vector that the wrapper owns.
      /// </summary>
      public unsafe LcOwDocumentPtrVecBase()
            : base( (ValueType)null )
      {
         unsafe
         {
            bool fail = true;
            try
            {
               // Start, finish and end-of-storage: twelve bytes with 4-byte pointers, twenty-four
               // with 8-byte pointers.
               LcOwDocumentPtrVecBaseNative* new_obj = (LcOwDocumentPtrVecBaseNative*)NativeModule.MemoryAllocate( IntPtr.Size == 8 ? 24u : 12u, LcUMemory.Alignment.eDEFAULT );
               LcOwDocumentPtrVecBaseNative* pThis = null;
               bool new_fail = true;
               try
               {
                  unsafe
                  {
                     // Zeroing all three fields makes start, finish and end-of-storage equal, so a
                     // new vector reports Size 0, Capacity 0 and Empty true.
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
                  // Set only if filling the fields throws; the block is then released through
                  // DeleteDocumentPtrVec before the exception continues.
                  if( new_fail )
                  {
                     unsafe
                     {
                        NativeModule.DeleteDocumentPtrVec( new_obj );
                     }
                  }
               }
               nwiInit( pThis, NWInit.EPtrType.eOWN, null );
               fail = false;
            }
            finally
            {
               // Disposes the wrapper through the base when nwiInit or an earlier step throws, so
               // the exception leaves no half-initialised wrapper behind.
               if( fail )
               {
                  base.Dispose( true );
               }
            }
         }
      }

      /// <summary>
      /// Wraps an existing vector described by init without allocating; the derived class passes
      /// null here and supplies its own block.
      /// </summary>
      public LcOwDocumentPtrVecBase( ValueType init )
            : base( init )
      {
      }

      public static NWBase nwiFactory( ValueType init )
      {
         return new LcOwDocumentPtrVecBase( init );
      }

      public unsafe Int32 Size()
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         unsafe
         {
            // Pointer difference counts slots of the process's pointer size; two slots mean 2
            // documents.
            Int32
                  tmp = (Int32)(pThis->M_pFinish_pointer - pThis->M_pStart_pointer);
            return tmp;
         }
      }

      /// <summary>
      /// A null document is stored as a null pointer, and ItemAt later turns that slot back into
      /// null.
      /// </summary>
      public unsafe void PushBack( LcOwDocument x )
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         global::LcOwDocument* rhs = null;
         if( x != null )
         {
            rhs = (global::LcOwDocument*)x.Handle.ToPointer();
         }
         unsafe
         {
            NativeModule.VoidPtrVectorPushBack( (LcUVoidPtrVector*)pThis, rhs );
         }
         GC.KeepAlive( this );
      }

      /// <summary>
      /// The document in slot i (0 &lt;= i &lt; Size()); the wrapper does not own it.
      /// </summary>
      public unsafe LcOwDocument ItemAt( Int32 i )
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         // Reads the slot by indexing from the start pointer; the caller keeps i inside the range
         // the summary gives.
         global::LcOwDocument* item = pThis->M_pStart_pointer[i];
         // Each call makes a new wrapper, so two calls for the same slot return different objects
         // over one native document.
         return item == null ? null : new LcOwDocument( new NWInit( item, NWInit.EPtrType.eDOES_NOT_OWN, null ) );
      }

      public unsafe void PopBack()
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         // Moves finish back one slot without touching the removed pointer or the document it
         // names; on a vector of Size 3 this leaves Size 2. It is called only when Empty is false.
         pThis->M_pFinish_pointer = pThis->M_pFinish_pointer - 1;
         GC.KeepAlive( this );
      }

      public unsafe bool Empty()
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         bool
             tmp = pThis->M_pStart_pointer == pThis->M_pFinish_pointer;
         return tmp;
      }

      public unsafe Int32 Find( LcOwDocument to_find )
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         global::LcOwDocument* rhs = null;
         if( to_find != null )
         {
            rhs = (global::LcOwDocument*)to_find.Handle.ToPointer();
         }
         Int32
             tmp = NativeModule.VoidPtrVectorFind( (LcUVoidPtrVector*)pThis, rhs );
         GC.KeepAlive( this );
         return tmp;
      }

      public unsafe void Clear()
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         // Sets finish back to start, so Size becomes 0 while Capacity keeps its value. For
         // example, a vector of Size 3 and Capacity 4 reads 0 and 4 afterwards. No stored document
         // is released.
         pThis->M_pFinish_pointer = pThis->M_pStart_pointer;
         GC.KeepAlive( this );
      }

      public unsafe void Reserve( Int32 n )
      {
         nwiRuntimeChecks( false );
         // The count n goes to the native helper unchanged; Size is not altered by this wrapper
         // code.
         NativeModule.VoidPtrVectorReserve( (LcUVoidPtrVector*)NativePtr, n );
         GC.KeepAlive( this );
      }

      public unsafe Int32 Capacity()
      {
         nwiRuntimeChecks( false );
         LcOwDocumentPtrVecBaseNative* pThis = NativePtr;
         // Capacity in slots: end-of-storage minus start, counted in pointers.
         Int32
             tmp = (Int32)(pThis->M_pEndOfStorage_pointer - pThis->M_pStart_pointer);
         return tmp;
      }

      /// <summary>
      /// Same lookup as the other wrappers' nwiCreator. A null pointer gives null, and the manager
      /// is kept only for eDOES_NOT_OWN and eREF. The name read from the object is tried before the
      /// one in ptr_name, each after skipping two characters and adding the PelvoTor.clr. prefix.
      /// </summary>
      public static unsafe LcOwDocumentPtrVecBase nwiCreator( IntPtr ptr_in
                                                            , SByte* ptr_name
                                                            , NWInit.EPtrType ptr_type
                                                            , IObjectManager manager )
      {
         #region		1.650  - ?Body?
         unsafe
         {
            LcOwDocumentPtrVecBaseNative* real_ptr = (LcOwDocumentPtrVecBaseNative*)ptr_in.ToPointer();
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
            // The name taken from ptr_name is tried only when the object's own name has no
            // factory.
            if( ret == null )
            {
               ret = FactoryDict.Factory( cxxname, init );
               if( ret == null )
               {
                  return null;
               }
            }
            // A factory found under either name must build an LcOwDocumentPtrVecBase or a subclass
            // such as LcOwDocumentPtrVec, or this cast throws InvalidCastException.
            return (LcOwDocumentPtrVecBase)ret;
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

      /// <summary>
      /// Returns the bare class name, without the prefix nwiCreator adds.
      /// </summary>
      public override System.String nwType()
      {
         return "LcOwDocumentPtrVecBase";
      }

      #region 1.510  <NWBase Code Wrappers>
      /// <summary>
      /// Reinterprets the base class's stored pointer as the three-pointer layout that the vector
      /// methods read.
      /// </summary>
      protected unsafe LcOwDocumentPtrVecBaseNative* nwiXPtr()
      {
         return (LcOwDocumentPtrVecBaseNative*)m_nwi_ptr;
      }

      protected unsafe LcOwDocumentPtrVecBaseNative* NativePtr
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
      /// Finalizer path: it throws for eDOES_NOT_OWN and otherwise cleans up with
      /// wrapper_cleanup(true).
      /// </summary>
      void OnFinalize()
      {
         if( (NWInit.EPtrType.eDOES_NOT_OWN) == m_nwi_ptr_type )
         {
            throw new LorravexException( "Internal error: !LcOwDocumentPtrVecBase"
                                      + " should be supressed for eDOES_NOT_OWN" );
         }
         // 2.0  - ALWAYS delete it
         {
            wrapper_cleanup( true );
         }
      }

      /// <summary>
      /// The finally blocks run base.Dispose with the same flag even when the cleanup step throws.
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
