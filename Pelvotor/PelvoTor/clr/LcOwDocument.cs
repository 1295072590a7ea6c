/*
 * Wraps a native document so it serves both versions of IDocument, exposing its viewer list and
 * file loading. Both versions' Viewers and OpenSRC end in EditViewers and DoMyLoadFile; OpenSRC
 * passes through a protected virtual hook on the way. EditViewers and DoMyLoadFile call into
 * NativeModule with the native pointer. The parameterless constructor allocates and constructs a
 * new native document that the wrapper owns, while the ValueType constructor wraps one that
 * already exists.
 */
namespace PelvoTor.clr
{
   using System;

   using PelvoTor.api.v0000; // for old interface
   using PelvoTor.api.v0600; // for new interface

   public partial class LcOwDocument
         : LcOmWin32KernelEx
         , PelvoTor.api.v0600.IDocument
         , PelvoTor.api.v0000.IDocument
   {
      #region 0.125  == v0600 ==
      /// <summary>
      /// Each read returns a fresh wrapper from EditViewers, so two reads give two wrapper objects
      /// over the same native vector.
      /// </summary>
      PelvoTor.api.v0600.IViewersColl PelvoTor.api.v0600.IDocument.Viewers
      {
         get
         {
            return EditViewers();
         }
      }

      /// <summary>
      /// Returns true whenever DoMyLoadFile returns; a failure shows up only as an exception from
      /// it.
      /// </summary>
      protected virtual
      Boolean v0600_OpenSRC( System.String filenames )
      {
         DoMyLoadFile( filenames );
         return true;
      }

      Boolean PelvoTor.api.v0600.IDocument.OpenSRC( System.String filenames )
      {
         return v0600_OpenSRC( filenames );
      }
      #endregion 0.125  == v0600 ==

      #region 0.135  == v0000 ==
      PelvoTor.api.v0000.IViewersColl PelvoTor.api.v0000.IDocument.Viewers
      {
         get
         {
            return EditViewers();
         }
      }

      /// <summary>
      /// Same body as the v0600 hook; overriding one leaves the other's behaviour unchanged.
      /// </summary>
      protected virtual
      Boolean v0000_OpenSRC( System.String filenames )
      {
         DoMyLoadFile( filenames );
         return true;
      }

      Boolean PelvoTor.api.v0000.IDocument.OpenSRC( System.String filenames )
      {
         return v0000_OpenSRC( filenames );
      }
      #endregion 0.135  == v0000 ==

      #region 2.0    == override interface ==
      #endregion 2.0    == override interface ==

      /// <summary>
      /// Passes null to the base, then allocates and constructs the native document itself before
      /// registering it with nwiInit as owned.
      /// </summary>
      public unsafe LcOwDocument()
            : base( null )
      {
         unsafe
         {
            bool fail = true;
            try
            {
               // The block size is the fixed value given to NativeModule.@new, and
               // ConstructDocument builds the document inside that block.
               global::LcOwDocument* new_obj = (global::LcOwDocument*)NativeModule.@new( 1072 );
               global::LcOwDocument* pThis = null;
               bool new_fail = true;
               try
               {
                  unsafe
                  {
                     // A null allocation is not treated as an error: pThis stays null, nothing is
                     // deleted, and nwiInit is called with null.
                     if( new_obj != null )
                     {
                        pThis = NativeModule.ConstructDocument( new_obj );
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
                  // new_fail stays true only if ConstructDocument throws. The raw block is then
                  // freed so it does not leak, and the exception continues outward.
                  if( new_fail )
                  {
                     unsafe
                     {
                        NativeModule.delete( new_obj );
                     }
                  }
               }
               nwiInit( pThis, NWInit.EPtrType.eOWN, null );
               fail = false;
            }
            finally
            {
               // Any exception before fail is cleared, including one from nwiInit, disposes the
               // half-built wrapper through the base before it propagates.
               if( fail )
               {
                  base.Dispose( true );
               }
            }
         }
      }

      public LcOwDocument( ValueType init )
            : base( init )
      {
      }

      public static NWBase nwiFactory( ValueType init )
      {
         return new LcOwDocument( init );
      }

      /// <summary>
      /// The document's viewers; the vector belongs to the document, not to the wrapper.
      /// </summary>
      public unsafe LcOwViewerPtrVec EditViewers()
      {
         nwiRuntimeChecks( false );
         // Builds a new non-owning vector wrapper on every call; nothing is cached between calls.
         return new LcOwViewerPtrVec( new NWInit( NativeModule.DocumentEditViewers( NativePtr ), NWInit.EPtrType.eDOES_NOT_OWN, null ) );
      }

      /// <summary>
      /// Loads the file(s) named; they become the document's current file.
      /// </summary>
      public unsafe void DoMyLoadFile( System.String filenames )
      {
         nwiRuntimeChecks( false );
         // The string is copied to unmanaged ANSI memory because the native call takes a char
         // pointer. The finally block frees that memory even if the load throws.
         IntPtr ansi = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi( filenames );
         try
         {
            NativeModule.DocumentLoadFile( NativePtr, (sbyte*)ansi );
         }
         finally
         {
            System.Runtime.InteropServices.Marshal.FreeHGlobal( ansi );
         }
         // Keeps this wrapper reachable until the native call has finished, so a finalizer cannot
         // release the native document while it is still in use.
         GC.KeepAlive( this );
      }

      public unsafe void DoMySetViewer( LcOwViewer viewer )
      {
         nwiRuntimeChecks( false );
         global::LcOwDocument* pThis = NativePtr;
         global::LcOwViewer* rhs = null;
         // A null viewer is passed on as a null pointer rather than rejected.
         if( viewer != null )
         {
            rhs = (global::LcOwViewer*)viewer.Handle.ToPointer();
         }
         NativeModule.DocumentSetViewer( pThis, rhs );
         GC.KeepAlive( this );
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
         return "LcOwDocument";
      }

      #region 1.510  <NWBase Code Wrappers>
      protected unsafe global::LcOwDocument* nwiXPtr()
      {
         return (global::LcOwDocument*)m_nwi_ptr;
      }

      protected unsafe global::LcOwDocument* NativePtr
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
            throw new LorravexException( "Internal error: !LcOwDocument"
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
