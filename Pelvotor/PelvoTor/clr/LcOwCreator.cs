/*
 * Wraps a native creator object so that it serves both the v0600 and v0000 ICreator interfaces.
 * Each explicit interface method forwards to a protected virtual hook named for its version. Each
 * hook calls the shared public Create method, so a subclass can change what one version returns
 * without changing the other. The Create methods build new managed value objects and never touch
 * the native pointer. The static nwiCreator turns a raw native pointer into a wrapper by looking
 * up a factory by class name. Dispose sends explicit disposal and finalization down separate
 * cleanup paths.
 */
namespace PelvoTor.clr
{
   using System;

   using PelvoTor.api.v0000; // for old interface
   using PelvoTor.api.v0600; // for new interface

   public partial class LcOwCreator
         : NWBase
         , PelvoTor.api.v0600.ICreator
         , PelvoTor.api.v0000.ICreator
   {
      #region 0.125  == v0600 ==
      /// <summary>
      /// Hook behind the v0600 Vec3f; override it to change what that version returns. The v0000
      /// hook calls the same CreateVec3f, so LcLVec3f must be usable as both versions' IVec3f.
      /// </summary>
      protected virtual
      PelvoTor.api.v0600.IVec3f
          v0600_Vec3f()
      {
         #region 1.625  - ?Body?
         return CreateVec3f();
         #endregion 1.625  - ?Body?
      }

      /// <summary>
      /// Explicit implementation, reachable only through a v0600 ICreator reference; it adds
      /// nothing beyond the virtual hook, so behaviour changes belong in v0600_Vec3f.
      /// </summary>
      PelvoTor.api.v0600.IVec3f
          PelvoTor.api.v0600.ICreator.Vec3f()
      {
         return v0600_Vec3f();
      }

      protected virtual
      PelvoTor.api.v0600.IUnitVec3f
          v0600_UnitVec3f()
      {
         #region 1.625  - ?Body?
         return CreateUnitVec3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0600.IUnitVec3f
          PelvoTor.api.v0600.ICreator.UnitVec3f()
      {
         return v0600_UnitVec3f();
      }

      protected virtual
      PelvoTor.api.v0600.IPos3f
          v0600_Pos3f()
      {
         #region 1.625  - ?Body?
         return CreatePos3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0600.IPos3f
          PelvoTor.api.v0600.ICreator.Pos3f()
      {
         return v0600_Pos3f();
      }

      /// <summary>
      /// Like the other hooks, it builds a new object on every call; nothing is cached or shared
      /// between calls.
      /// </summary>
      protected virtual
      PelvoTor.api.v0600.IBox3f
          v0600_Box3f()
      {
         #region 1.625  - ?Body?
         return CreateBox3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0600.IBox3f
          PelvoTor.api.v0600.ICreator.Box3f()
      {
         return v0600_Box3f();
      }

      protected virtual
      PelvoTor.api.v0600.IData
          v0600_Data()
      {
         #region 1.625  - ?Body?
         return CreateData();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0600.IData
          PelvoTor.api.v0600.ICreator.Data()
      {
         return v0600_Data();
      }
      #endregion 0.125  == v0600 ==

      #region 0.135  == v0000 ==
      /// <summary>
      /// The v0000 hooks mirror the v0600 ones one for one. Overriding a v0600 hook leaves the
      /// matching v0000 call unchanged, and the reverse.
      /// </summary>
      protected virtual
      PelvoTor.api.v0000.IVec3f
          v0000_Vec3f()
      {
         #region 1.625  - ?Body?
         return CreateVec3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0000.IVec3f
          PelvoTor.api.v0000.ICreator.Vec3f()
      {
         return v0000_Vec3f();
      }

      protected virtual
      PelvoTor.api.v0000.IUnitVec3f
          v0000_UnitVec3f()
      {
         #region 1.625  - ?Body?
         return CreateUnitVec3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0000.IUnitVec3f
          PelvoTor.api.v0000.ICreator.UnitVec3f()
      {
         return v0000_UnitVec3f();
      }

      protected virtual
      PelvoTor.api.v0000.IPos3f
          v0000_Pos3f()
      {
         #region 1.625  - ?Body?
         return CreatePos3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0000.IPos3f
          PelvoTor.api.v0000.ICreator.Pos3f()
      {
         return v0000_Pos3f();
      }

      protected virtual
      PelvoTor.api.v0000.IBox3f
          v0000_Box3f()
      {
         #region 1.625  - ?Body?
         return CreateBox3f();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0000.IBox3f
          PelvoTor.api.v0000.ICreator.Box3f()
      {
         return v0000_Box3f();
      }

      protected virtual
      PelvoTor.api.v0000.IData
          v0000_Data()
      {
         #region 1.625  - ?Body?
         return CreateData();
         #endregion 1.625  - ?Body?
      }

      PelvoTor.api.v0000.IData
          PelvoTor.api.v0000.ICreator.Data()
      {
         return v0000_Data();
      }
      #endregion 0.135  == v0000 ==

      #region 2.0    == override interface ==
      #endregion 2.0    == override interface ==

      /// <summary>
      /// Wraps an existing native object described by init; no native allocation happens here.
      /// </summary>
      public LcOwCreator( ValueType init )
            : base( init )
      {
      }

      /// <summary>
      /// Builds a wrapper from an init value and returns it as NWBase, the signature every wrapper
      /// class in this document shares, so callers need not know the concrete type.
      /// </summary>
      public static NWBase nwiFactory( ValueType init )
      {
         return new LcOwCreator( init );
      }

      /// <summary>
      /// Each Create call makes a new value object of the API version both interfaces share.
      /// </summary>
      public LcLVec3f CreateVec3f()
      {
         return new LcLVec3f();
      }

      public LcLUnitVec3f CreateUnitVec3f()
      {
         return new LcLUnitVec3f();
      }

      public LcLPos3f CreatePos3f()
      {
         return new LcLPos3f();
      }

      public LcLBox3f CreateBox3f()
      {
         return new LcLBox3f();
      }

      public LcUData CreateData()
      {
         return new LcUData();
      }

      /// <summary>
      /// Turns a raw native pointer into a managed wrapper. A null pointer gives null at once. Two
      /// names are tried in turn: the one read from the object itself, then the static one in
      /// ptr_name. Each is taken after skipping the first two characters at ptr_name and is
      /// prefixed with PelvoTor.clr.
      /// </summary>
      public static unsafe LcOwCreator nwiCreator( IntPtr ptr_in
                                                 , SByte* ptr_name
                                                 , NWInit.EPtrType ptr_type
                                                 , IObjectManager manager )
      {
         #region		1.650  - ?Body?
         unsafe
         {
            global::LcOwCreator* real_ptr = (global::LcOwCreator*)ptr_in.ToPointer();
            if( real_ptr == null )
               return null; // PointerChecking

            // eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type drops it,
            // so the wrapper is built with a null manager.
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
            // The init value carries the pointer, the ownership type and the manager to whichever
            // factory accepts the name.
            init.m_nwi_ptr = real_ptr;
            init.m_nwi_ptr_type = ptr_type;
            init.m_nwi_manager = manager;

            // 0.2  - Get it
            NWBase
                ret = FactoryDict.Factory( csname, init );
            // Falls back to the static name only when the first name has no factory; the result is
            // null when neither has one.
            if( ret == null )
            {
               ret = FactoryDict.Factory( cxxname, init );
               if( ret == null )
               {
                  return null;
               }
            }
            // If the factory found under either name builds some other NWBase type, this cast
            // throws InvalidCastException.
            return (LcOwCreator)ret;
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
      /// Returns the bare class name, without the PelvoTor.clr. prefix that nwiCreator adds when it
      /// looks up factories.
      /// </summary>
      public override System.String nwType()
      {
         return "LcOwCreator";
      }

      #region 1.510  <NWBase Code Wrappers>
      /// <summary>
      /// Typed view of the base class's m_nwi_ptr; it reads the field on each call, so it shows
      /// whatever pointer the base currently holds.
      /// </summary>
      protected unsafe global::LcOwCreator* nwiXPtr()
      {
         return (global::LcOwCreator*)m_nwi_ptr;
      }

      protected unsafe global::LcOwCreator* NativePtr
      {
         get
         {
            return nwiXPtr();
         }
      }

      /// <summary>
      /// Explicit-disposal path: it passes false to wrapper_cleanup, whereas the finalizer path
      /// passes true.
      /// </summary>
      void OnDestroy()
      {
         // eDOES_NOT_OWN
         wrapper_cleanup( false );
      }

      /// <summary>
      /// Finalizer path. A wrapper of type eDOES_NOT_OWN that reaches here throws
      /// LorravexException; every other type goes on to wrapper_cleanup(true).
      /// </summary>
      void OnFinalize()
      {
         if( (NWInit.EPtrType.eDOES_NOT_OWN) == m_nwi_ptr_type )
         {
            throw new LorravexException( "Internal error: !LcOwCreator"
                                      + " should be supressed for eDOES_NOT_OWN" );
         }
         // 2.0  - ALWAYS delete it
         {
            wrapper_cleanup( true );
         }
      }

      /// <summary>
      /// Sends explicit disposal to OnDestroy and finalization to OnFinalize. The finally blocks
      /// run base.Dispose with the same flag even if the cleanup step throws, and the exception
      /// still propagates afterwards.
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
