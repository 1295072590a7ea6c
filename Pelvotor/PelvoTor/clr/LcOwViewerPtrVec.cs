/*
 * Gives the native viewer-pointer vector managed by LcOwViewerPtrVecBase the IViewersColl views of
 * both API versions. A read of Coll wraps this vector in IViewerPtrVecEnum for v0600 or in
 * IViewerPtrVecEnumO for v0000. LcOwDocument.EditViewers returns this type as a non-owning wrapper
 * over a document's viewer list. The parameterless constructor creates a separate, empty native
 * vector that this wrapper owns.
 */
namespace PelvoTor.clr
{
   using System;
   using System.Collections.Generic; // for IEnumerable & iterators

   using PelvoTor.api.v0000; // for old interface
   using PelvoTor.api.v0600; // for new interface

   public class LcOwViewerPtrVec
         : LcOwViewerPtrVecBase
         , PelvoTor.api.v0600.IViewersColl
         , PelvoTor.api.v0000.IViewersColl
   {
      #region 0.125  == v0600 ==
      /// <summary>
      /// Every read builds a new enumerable over this same vector, so two callers never share one
      /// enumeration object.
      /// </summary>
      IEnumerable<PelvoTor.api.v0600.IViewer> PelvoTor.api.v0600.IViewersColl.Coll
      {
         get
         {
            // 1.0  - Iterate whilst generating the list
            unsafe
            {
               return new IViewerPtrVecEnum( this );
            }
         }
      }
      #endregion 0.125  == v0600 ==

      #region 0.135  == v0000 ==
      /// <summary>
      /// The v0000 view walks the same native vector through a different enumerable type.
      /// </summary>
      IEnumerable<PelvoTor.api.v0000.IViewer> PelvoTor.api.v0000.IViewersColl.Coll
      {
         get
         {
            // 1.0  - Iterate whilst generating the list
            unsafe
            {
               return new IViewerPtrVecEnumO( this );
            }
         }
      }
      #endregion 0.135  == v0000 ==

      #region 2.0    == override interface ==
      #endregion 2.0    == override interface ==

      /// <summary>
      /// Uses the base's ValueType constructor with null so the base allocates nothing, leaving
      /// this constructor to allocate the single native block.
      /// </summary>
      public unsafe LcOwViewerPtrVec()
            : base( (ValueType)null )
      {
         unsafe
         {
            bool fail = true;
            try
            {
               // The three vector pointers, sized as in the base class: twelve bytes with 4-byte
               // pointers, twenty-four with 8-byte pointers.
               global::LcOwViewerPtrVec* new_obj = (global::LcOwViewerPtrVec*)NativeModule.MemoryAllocate( IntPtr.Size == 8 ? 24u : 12u, LcUMemory.Alignment.eDEFAULT );
               global::LcOwViewerPtrVec* pThis = null;
               bool new_fail = true;
               try
               {
                  unsafe
                  {
                     if( new_obj != null )
                     {
                        // With all three pointers null the vector has no storage yet: Size and
                        // Capacity read 0 and Empty reads true.
                        new_obj->M_pStart_pointer = null;
                        new_obj->M_pFinish_pointer = null;
                        new_obj->M_pEndOfStorage_pointer = null;
                        pThis = new_obj;
                        new_fail = false;
                     }
                     else
                     {
                        // A null block from MemoryAllocate is passed on; nothing is freed, and
                        // nwiInit gets null.
                        pThis = null;
                        new_fail = false;
                     }
                  }
               }
               finally
               {
                  // Reached only if setting the fields throws; the block then goes back through
                  // DeleteViewerPtrVec.
                  if( new_fail )
                  {
                     unsafe
                     {
                        NativeModule.DeleteViewerPtrVec( new_obj );
                     }
                  }
               }
               // Registers the block as owned by this wrapper. A throw here makes the outer
               // finally dispose the wrapper before the exception continues.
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

      public LcOwViewerPtrVec( ValueType init )
            : base( init )
      {
      }

      /// <summary>
      /// Lets a factory lookup build this subclass, so vectors found under its name carry both
      /// collection views.
      /// </summary>
      public static NWBase nwiFactory( ValueType init )
      {
         return new LcOwViewerPtrVec( init );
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
         return "LcOwViewerPtrVec";
      }

      #region 1.510  <NWBase Code Wrappers>
      protected unsafe global::LcOwViewerPtrVec* nwiXPtr()
      {
         return (global::LcOwViewerPtrVec*)m_nwi_ptr;
      }

      protected unsafe global::LcOwViewerPtrVec* NativePtr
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
            throw new LorravexException( "Internal error: !LcOwViewerPtrVec"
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
