/*
 * Adds the two versions' IDocumentsColl views to the native document-pointer vector that
 * LcOwDocumentPtrVecBase manages. Each Coll read hands this vector to a version-specific
 * enumerable: IDocumentPtrVecEnum for v0600 and IDocumentPtrVecEnumO for v0000. Size, PushBack,
 * ItemAt and the other vector operations are inherited unchanged. The parameterless constructor
 * builds its own empty native vector rather than using the base class's parameterless one.
 */
namespace PelvoTor.clr
{
   using System;

   using PelvoTor.api.v0000; // for old interface
   using PelvoTor.api.v0600; // for new interface

   using System.Collections.Generic; // for IEnumerable & iterators
   public class LcOwDocumentPtrVec
         : LcOwDocumentPtrVecBase
         , PelvoTor.api.v0600.IDocumentsColl
         , PelvoTor.api.v0000.IDocumentsColl
   {
      #region 0.125  == v0600 ==
      /// <summary>
      /// A new enumerable over this vector is made on every read, so callers share no enumeration
      /// object.
      /// </summary>
      IEnumerable<PelvoTor.api.v0600.IDocument> PelvoTor.api.v0600.IDocumentsColl.Coll
      {
         get
         {
            // 1.0  - Iterate whilst generating the list
            unsafe
            {
               return new IDocumentPtrVecEnum( this );
            }
         }
      }
      #endregion 0.125  == v0600 ==

      #region 0.135  == v0000 ==
      /// <summary>
      /// The v0000 view uses its own enumerable type over the same vector, so both views see the
      /// same documents.
      /// </summary>
      IEnumerable<PelvoTor.api.v0000.IDocument> PelvoTor.api.v0000.IDocumentsColl.Coll
      {
         get
         {
            // 1.0  - Iterate whilst generating the list
            unsafe
            {
               return new IDocumentPtrVecEnumO( this );
            }
         }
      }
      #endregion 0.135  == v0000 ==

      #region 2.0    == override interface ==
      #endregion 2.0    == override interface ==

      /// <summary>
      /// Calls the base's ValueType constructor with null so that the base allocates no vector of
      /// its own; this constructor then allocates the only native block.
      /// </summary>
      public unsafe LcOwDocumentPtrVec()
            : base( (ValueType)null )
      {
         unsafe
         {
            bool fail = true;
            try
            {
               // Three pointers, as in the base class: twelve bytes with 4-byte pointers,
               // twenty-four with 8-byte pointers.
               global::LcOwDocumentPtrVec* new_obj = (global::LcOwDocumentPtrVec*)NativeModule.MemoryAllocate( IntPtr.Size == 8 ? 24u : 12u, LcUMemory.Alignment.eDEFAULT );
               global::LcOwDocumentPtrVec* pThis = null;
               bool new_fail = true;
               try
               {
                  unsafe
                  {
                     if( new_obj != null )
                     {
                        // All three pointers null means an empty vector with no storage, so Size,
                        // Capacity and Empty then read 0, 0 and true.
                        new_obj->M_pStart_pointer = null;
                        new_obj->M_pFinish_pointer = null;
                        new_obj->M_pEndOfStorage_pointer = null;
                        pThis = new_obj;
                        new_fail = false;
                     }
                     else
                     {
                        // A null allocation leaves pThis null and frees nothing; nwiInit then
                        // receives null.
                        pThis = null;
                        new_fail = false;
                     }
                  }
               }
               finally
               {
                  // Only an exception while the fields are filled leaves new_fail set; the block
                  // is then returned through DeleteDocumentPtrVec.
                  if( new_fail )
                  {
                     unsafe
                     {
                        NativeModule.DeleteDocumentPtrVec( new_obj );
                     }
                  }
               }
               // The wrapper owns the block. If nwiInit throws, the outer finally disposes the
               // wrapper before the exception leaves.
               nwiInit( pThis, NWInit.EPtrType.eOWN, null );
               fail = false;
            }
            finally
            {
               if( fail )
               {
                  base.Dispose( true );
               }
            }
         }
      }

      public LcOwDocumentPtrVec( ValueType init )
            : base( init )
      {
      }

      /// <summary>
      /// Lets the factory lookup build this subclass from an init value, so a vector found under
      /// this name comes back with both collection views.
      /// </summary>
      public static NWBase nwiFactory( ValueType init )
      {
         return new LcOwDocumentPtrVec( init );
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
         return "LcOwDocumentPtrVec";
      }

      #region 1.510  <NWBase Code Wrappers>
      protected unsafe global::LcOwDocumentPtrVec* nwiXPtr()
      {
         return (global::LcOwDocumentPtrVec*)m_nwi_ptr;
      }

      protected unsafe global::LcOwDocumentPtrVec* NativePtr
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

      void OnFinalize()
      {
         if( (NWInit.EPtrType.eDOES_NOT_OWN) == m_nwi_ptr_type )
         {
            throw new LorravexException( "Internal error: !LcOwDocumentPtrVec"
                                      + " should be supressed for eDOES_NOT_OWN" );
         }
         // 2.0  - ALWAYS delete it
         {
            wrapper_cleanup( true );
         }
      }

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
