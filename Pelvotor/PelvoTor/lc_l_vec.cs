/*
 * Wraps a native object that exposes no data accessors of its own. Its creator picks the most
 * specific wrapper class that FactoryDict knows. It also offers static getters and setters for
 * three values named resabs, resnor and resop. These statics need no instance and pass straight
 * through to Module1 routines. Ownership follows the pointer type given at creation, and disposal
 * uses the shared explicit and finalizer split.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor . clr
  {public class LcLVec : NWBase
  {
      public static unsafe LcLVec nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
      {
          global::LcLVec* native = (global::LcLVec*)ptr_in.ToPointer();
          if (native == null) { return null; }
          // eDOES_NOT_OWN and eREF keep the caller's manager; any other pointer type drops it to
          // null.
          switch (ptr_type)
          {
              case NWInit.EPtrType.eDOES_NOT_OWN: break;
              case NWInit.EPtrType.eREF: break;
              default: manager = null; break;
          }
          // The first name comes from Module1.cxb applied to the native object and the passed
          // name. The second comes from the passed name alone, read from two bytes past ptr_name.
          // The factory tries the first and falls back to the second; if neither is registered,
          // null is returned.
          string className = "PelvoTor.clr." + new string(Module1.cxb((void*)native, (sbyte*)((nint)ptr_name + 2)));
          string baseClassName = "PelvoTor.clr." + new string((sbyte*)((nint)ptr_name + 2));
          NWInit init = new NWInit();
          init.m_nwi_ptr = (void*)native;
          init.m_nwi_ptr_type = ptr_type;
          init.m_nwi_manager = manager;
          NWBase wrapper = FactoryDict.Factory(className, init);
          if (null == wrapper)
          {
              wrapper = FactoryDict.Factory(baseClassName, init);
              if (null == wrapper) return null;
          }
          // The cast throws InvalidCastException if the factory returns a wrapper that does not
          // derive from LcLVec.
          return (LcLVec)wrapper;
      }
      public LcLVec(System.ValueType init) : base(
      init)
      {
      }
      public static NWBase nwiFactory(System.ValueType init)
      {
          return new LcLVec(init);
      }
      /// <summary>
      /// Each getter has a matching setter: cxc with cxf for resabs, cxd with cxg for resnor, and
      /// cxe with cxh for resop.
      /// </summary>
      public static double GetResabs()
      {
          return Module1.cxc();
      }
      public static double GetResnor()
      {
          return Module1.cxd ();
      }
      public static double GetResop()
      {
          return Module1.cxe ();
      }
      public static void SetResabs(double resabs)
      {
          Module1.cxf(resabs);
      }
      public static void SetResnor(double resnor)
      {
          Module1.cxg(resnor);
      }
      public static void SetResop(double resop)
      {
          Module1.cxh(resop);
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
          return "LcLVec";
      }
      protected unsafe global::LcLVec* nwiXPtr()
      {
          return (global::LcLVec*)m_nwi_ptr;
      }
      protected unsafe global::LcLVec* NativePtr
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
          // An eREF or eDOES_NOT_OWN pointer on the finalizer path is an internal error and
          // throws; otherwise wrapper_cleanup(true) runs.
          if (NWInit.EPtrType.eREF == m_nwi_ptr_type) throw this_should_be_suppressed_for_ptr_types(
          "!LcLVec");if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new LorravexException(
          "Internal error: !LcLVec should be supressed for eDOES_NOT_OWN");wrapper_cleanup(true);
      }
      protected override void Dispose([MarshalAs(UnmanagedType.U1)]
      bool disposing)
      {
          // Explicit disposal calls Destruct, then base.Dispose in the finally, and returns before
          // the finalizer branch.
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
