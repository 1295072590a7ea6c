/*
 * Presents a native block of three doubles to managed code as a read-only vector. Both versions of
 * the base vector interface read its components through GetValue. nwiCreator turns a raw pointer
 * and a type name into a wrapper through FactoryDict. Dispose splits teardown into an explicit
 * path and a finalizer path, and the finalizer path refuses borrowed or non-owned pointers.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor . clr
  {public class LcLBaseVec3f : NWBase, PelvoTor.api.v0600.IBaseVec3f, PelvoTor.api.v0000.IBaseVec3f
  {double PelvoTor.api.v0600.IBaseVec3f.a {get{return GetValue(0);}}
double PelvoTor.api.v0600.IBaseVec3f.b {get{return GetValue(1);}}
double PelvoTor.api.v0600.IBaseVec3f.c {get{return GetValue(2);}}
/// <summary>
/// The v0000 getters repeat the v0600 ones index for index, so either interface reads the same
/// three doubles.
/// </summary>
double PelvoTor.api.v0000.IBaseVec3f.a {get{return GetValue(0);}}
double PelvoTor.api.v0000.IBaseVec3f.b {get{return GetValue(1);}}
double PelvoTor.api.v0000.IBaseVec3f.c {get{return GetValue(2);}}
      public static unsafe LcLBaseVec3f nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
      {
          global::LcLBaseVec3f* native = (global::LcLBaseVec3f*)ptr_in.ToPointer();
          if (native == null) { return null; }
          // Only eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type
          // reaches the wrapper with a null manager.
          switch (ptr_type)
          {
              case NWInit.EPtrType.eDOES_NOT_OWN: break;
              case NWInit.EPtrType.eREF: break;
              default: manager = null; break;
          }
          // The lookup key is the managed namespace prefix plus the name read from two bytes past
          // ptr_name; if FactoryDict has nothing under that exact string, null is returned.
          string className = "PelvoTor.clr." + new string((sbyte*)((nint)ptr_name + 2));
          NWInit init = new NWInit();
          init.m_nwi_ptr = (void*)native;
          init.m_nwi_ptr_type = ptr_type;
          init.m_nwi_manager = manager;
          NWBase wrapper = FactoryDict.Factory(className, init);
          if (null == wrapper) return null;
          return (LcLBaseVec3f)wrapper;
      }
      public unsafe double GetValue(int i)
      {
          nwiRuntimeChecks(false);
          // Component i lies at byte offset i*8, so i = 2 reads the double at offset 16; nothing
          // here checks i, and only 0 to 2 stay inside a three-double block.
          return *(double*)(i * 8 + (nint)NativePtr);
      }
      public LcLBaseVec3f(System.ValueType init) 
      :base(init)
      {
      }
      public static NWBase nwiFactory(System.ValueType 
      init)
      {
          return new LcLBaseVec3f(init);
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
          return "LcLBaseVec3f";
      }
      protected unsafe global::LcLBaseVec3f* nwiXPtr()
      {
          return (global::LcLBaseVec3f*)m_nwi_ptr;
      }
      protected unsafe global::LcLBaseVec3f* NativePtr
      {
          get
          {
              return nwiXPtr();
          }
      }
      private void Destruct()
      {
          wrapper_cleanup(false);
      }
      private void FinalizeNative()
      {
          // Reaching the finalizer with an eREF or eDOES_NOT_OWN pointer is treated as an internal
          // error and throws; only other pointer types get wrapper_cleanup(true).
          if (NWInit.EPtrType.eREF == m_nwi_ptr_type) throw this_should_be_suppressed_for_ptr_types(
          "!LcLBaseVec3f");if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new 
          LorravexException(
          "Internal error: !LcLBaseVec3f should be supressed for eDOES_NOT_OWN");wrapper_cleanup(true);
      }
      protected override void Dispose([MarshalAs(UnmanagedType.U1)]
      bool disposing)
      {
          // On explicit disposal Destruct runs, and the finally calls base.Dispose before the
          // early return, so the finalizer branch below is skipped; base.Dispose also runs when
          // Destruct or FinalizeNative throws.
          if (disposing)
          {
              try
              {
                  Destruct();return;
              }
              finally
              {
                  base.Dispose(disposing); 
              }
          }
          try
          {
              FinalizeNative();
          }
          finally
          {
              base.Dispose(disposing);
          }
      }
  }
}
