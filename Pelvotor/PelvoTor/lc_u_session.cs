/*
 * Wraps a native session object. Its creator resolves the most specific wrapper class registered
 * in FactoryDict. Its static helpers pass strings between managed code and Module1 routines. For
 * string input, each helper copies the argument into a temporary unmanaged ANSI buffer, calls the
 * native routine and frees the buffer. Wide-string results are copied into managed strings.
 * Instances follow the shared explicit and finalizer disposal split.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor . clr
  {public partial class LcUSession : NWBase
  {
      public static unsafe LcUSession nwiCreator(System.IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
      {
          global::LcUSession* native = (global::LcUSession*)ptr_in.ToPointer();
          if (native == null) { return null; }
          // Only eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type gets
          // null.
          switch (ptr_type)
          {
              case NWInit.EPtrType.eDOES_NOT_OWN: break;
              case NWInit.EPtrType.eREF: break;
              default: manager = null; break;
          }
          // The name from Module1.cxb is tried first. If FactoryDict has no class under it, the
          // name passed in, read from two bytes past ptr_name, is tried; if neither is registered,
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
          return (LcUSession)wrapper;
      }
      public LcUSession(System.ValueType init) : 
      base(init)
      {
      }
      public static NWBase nwiFactory(System.ValueType init)
      {
          return new LcUSession(init);
      }
      public static unsafe string GetWideString(string key)
      {
          // The key is copied into an unmanaged ANSI buffer that is freed as soon as dqy returns,
          // before the result is read.
          sbyte* ansiKey = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(key);
          char* wide = Module1.dqy(ansiKey);
          Marshal.FreeHGlobal((IntPtr)(void*)ansiKey);
          // new string(char*) reads up to the first null character and copies it, so the returned
          // string does not refer to native memory afterwards.
          return new string(wide);
      }
      /// <summary>
      /// The null-terminated wide string from dra is copied into a managed string on each call.
      /// </summary>
      public static unsafe string TitleW() { return new string (Module1.dra ());}
      /// <summary>
      /// Whether the licence covers the module.
      /// </summary>
      public static unsafe bool IsModuleLicensed(string module)
      {
          sbyte* ansiModule = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(module);
          int licensed = Module1.LcUSession_IsModuleLicensed(ansiModule);
          Marshal.FreeHGlobal((IntPtr)(void*)ansiModule);
          // Any nonzero native result counts as licensed, so both 1 and -1 give true and only 0
          // gives false.
          return licensed != 0;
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
          return "LcUSession";
      }
      protected unsafe global::LcUSession* nwiXPtr()
      {
          return (global::LcUSession*)m_nwi_ptr;
      }
      protected unsafe global::LcUSession* NativePtr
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
          if (NWInit.EPtrType.eREF == m_nwi_ptr_type) throw this_should_be_suppressed_for_ptr_types(
          "!LcUSession");if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) throw new LorravexException(
          "Internal error: !LcUSession should be supressed for eDOES_NOT_OWN");wrapper_cleanup(true);
      }
      /// <summary>
      /// Explicit disposal runs Destruct and then base.Dispose. The finalizer path goes through
      /// FinalizeNative, which throws for eREF and eDOES_NOT_OWN pointers. base.Dispose runs in
      /// both cases, even after a throw.
      /// </summary>
      protected override void Dispose([MarshalAs(UnmanagedType.U1)]
      bool disposing)
      {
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
