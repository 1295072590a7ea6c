/*
 * Exposes static typed getters and setters keyed by a section and a key, each forwarding to a
 * native function imported through NativeMethods. Every method follows the same steps: copy
 * section, key and any string value into unmanaged ANSI buffers, call the native function with
 * those pointers and a Mode, free the buffers, then return the native result unchanged. Overloads
 * without a Mode argument pass eUSER_INHERIT. Getters take a default value and hand it to the
 * native call, and setters return the native bool. The second part of the class connects the
 * wrapper to the NWBase framework: nwiCreator picks a managed wrapper type by name through
 * FactoryDict, and Dispose sends disposal to either the delete path or the detach path.
 */
using System;
using System.Runtime.InteropServices;
using static NativeMethods;

namespace PelvoTor {
namespace clr {

public partial class LcUSysRegistry : NWBase {
  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_HasInstallRights/*' />
  static public unsafe bool HasInstallRights() {
    // Takes no arguments, so no unmanaged buffers are allocated, and the native bool is returned
    // as is.
    bool return_value = LcUSysRegistry_HasInstallRights_120_1(
      );
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_GetTime/*' />
  static public unsafe long GetTime(String section, String key, long default_value) {
    // StringToHGlobalAnsi copies the string into unmanaged memory using the system ANSI code page,
    // so characters outside that code page do not reach native code unchanged; a null string
    // yields IntPtr.Zero, which reaches native code as a null pointer.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    // The default value and eUSER_INHERIT go straight to native code; how the default is used is
    // decided there, and this wrapper returns whatever comes back.
    long return_value = LcUSysRegistry_GetTime_121_2(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    // Both buffers are freed only after the native call returns, because native code reads them
    // through the raw pointers; FreeHGlobal ignores IntPtr.Zero, so null inputs are freed without
    // error.
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_GetTime/*' />
  static public unsafe long GetTime(String section, String key, long default_value, Mode mode) {
    // Identical to the overload above except that the caller's Mode replaces the fixed
    // eUSER_INHERIT.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    // Mode is an int-backed enum, so its numeric value crosses the native boundary as is.
    long return_value = LcUSysRegistry_GetTime_121_2(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_GetInt32/*' />
  static public unsafe int GetInt32(String section, String key, int default_value) {
    // Same marshaling as GetTime, but with a 32-bit default and result.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    // The three-argument overloads differ from the Mode overloads only in this constant, so
    // changing the default mode means editing every such call.
    int return_value = LcUSysRegistry_GetInt32_122_3(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_GetInt32/*' />
  static public unsafe int GetInt32(String section, String key, int default_value, Mode mode) {
    // The caller-supplied Mode is forwarded unchanged; the rest matches the three-argument
    // GetInt32.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    int return_value = LcUSysRegistry_GetInt32_122_3(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_GetInt64/*' />
  static public unsafe long GetInt64(String section, String key, long default_value) {
    // Marshaling for the 64-bit getter; the long default and result pass through without
    // conversion.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    long return_value = LcUSysRegistry_GetInt64_123_4(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_GetInt64/*' />
  static public unsafe long GetInt64(String section, String key, long default_value, Mode mode) {
    // Same as the previous GetInt64, with the caller choosing the Mode.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    long return_value = LcUSysRegistry_GetInt64_123_4(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Get/*[@name="GetBoolean(String, String, bool)"]' />
  static public unsafe bool GetBoolean(String section, String key, bool default_value) {
    // Same buffer lifetime as the other getters: allocate both, call, then free both.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    // The bool default goes to native code and the bool result comes straight back to the caller.
    bool return_value = LcUSysRegistry_GetBoolean_124_5(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Get/*[@name="GetBoolean(String, String, bool, Mode)"]' />
  static public unsafe bool GetBoolean(String section, String key, bool default_value, Mode mode) {
    // Mode overload of GetBoolean; only the last argument differs.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_GetBoolean_124_5(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Get/*[@name="GetFloat(String, String, double)"]' />
  static public unsafe double GetFloat(String section, String key, double default_value) {
    // GetFloat works with double values, so no narrowing to float happens anywhere in this
    // wrapper.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    double return_value = LcUSysRegistry_GetFloat_125_6(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Get/*[@name="GetFloat(String, String, double, Mode)"]' />
  static public unsafe double GetFloat(String section, String key, double default_value, Mode mode) {
    // Mode overload of GetFloat, forwarding the double default unchanged.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    double return_value = LcUSysRegistry_GetFloat_125_6(
      section_sbytePtr,
      key_sbytePtr,
      default_value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_SetTime/*' />
  static public unsafe bool SetTime(String section, String key, long value) {
    // Setters marshal the same two strings as the getters; the value argument is passed by value
    // and needs no buffer.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    // The bool returned by the native setter is the only outcome the caller sees; nothing here
    // throws on a false result.
    bool return_value = LcUSysRegistry_SetTime_126_7(
      section_sbytePtr,
      key_sbytePtr,
      value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_SetTime/*' />
  static public unsafe bool SetTime(String section, String key, long value, Mode mode) {
    // Mode overload of SetTime; the buffers are freed after the call whatever the result.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetTime_126_7(
      section_sbytePtr,
      key_sbytePtr,
      value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_SetInt32/*' />
  static public unsafe bool SetInt32(String section, String key, int value) {
    // Marshals section and key for the 32-bit setter.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetInt32_127_8(
      section_sbytePtr,
      key_sbytePtr,
      value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_SetInt32/*' />
  static public unsafe bool SetInt32(String section, String key, int value, Mode mode) {
    // Same as the three-argument SetInt32 but with the caller's Mode.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetInt32_127_8(
      section_sbytePtr,
      key_sbytePtr,
      value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_SetInt64/*' />
  static public unsafe bool SetInt64(String section, String key, long value) {
    // Marshals section and key for the 64-bit setter.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetInt64_128_9(
      section_sbytePtr,
      key_sbytePtr,
      value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/LUSysRegistry_SetInt64/*' />
  static public unsafe bool SetInt64(String section, String key, long value, Mode mode) {
    // Same as the three-argument SetInt64, forwarding the caller's Mode.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetInt64_128_9(
      section_sbytePtr,
      key_sbytePtr,
      value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Set/*[@name="SetBoolean(String, String, bool)"]' />
  static public unsafe bool SetBoolean(String section, String key, bool value) {
    // Marshals section and key for the bool setter; the value itself is passed directly.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetBoolean_129_10(
      section_sbytePtr,
      key_sbytePtr,
      value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Set/*[@name="SetBoolean(String, String, bool, Mode)"]' />
  static public unsafe bool SetBoolean(String section, String key, bool value, Mode mode) {
    // Mode overload of SetBoolean with the same allocate, call, free order.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetBoolean_129_10(
      section_sbytePtr,
      key_sbytePtr,
      value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Set/*[@name="SetFloat(String, String, double)"]' />
  static public unsafe bool SetFloat(String section, String key, double value) {
    // Marshals section and key for the double setter.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetFloat_130_11(
      section_sbytePtr,
      key_sbytePtr,
      value,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Set/*[@name="SetFloat(String, String, double, Mode)"]' />
  static public unsafe bool SetFloat(String section, String key, double value, Mode mode) {
    // Mode overload of SetFloat; the double value is forwarded unchanged.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;

    bool return_value = LcUSysRegistry_SetFloat_130_11(
      section_sbytePtr,
      key_sbytePtr,
      value,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Set/*[@name="SetString(String, String, String)"]' />
  static public unsafe bool SetString(String section, String key, String value) {
    // SetString is the only method here that also marshals the value, so it allocates three
    // unmanaged buffers instead of two.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;
    IntPtr value_ptr = Marshal.StringToHGlobalAnsi(value);
    sbyte * value_sbytePtr = (sbyte *) value_ptr;

    // All three pointers must stay valid for the whole native call, which is why none are freed
    // before it returns.
    bool return_value = LcUSysRegistry_SetString_131_12(
      section_sbytePtr,
      key_sbytePtr,
      value_sbytePtr,
      LcUSysRegistry.Mode.eUSER_INHERIT);
    // Each of the three buffers is freed separately; a newly added string argument would need its
    // own FreeHGlobal here.
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    Marshal.FreeHGlobal(value_ptr);
    return return_value;
  }

  /// <include file='doc/all_gear.xml' path='doc/gear/LUSysRegistry/Set/*[@name="SetString(String, String, String, Mode)"]' />
  static public unsafe bool SetString(String section, String key, String value, Mode mode) {
    // Mode overload of SetString, with the same three-buffer marshaling.
    IntPtr section_ptr = Marshal.StringToHGlobalAnsi(section);
    sbyte * section_sbytePtr = (sbyte *) section_ptr;
    IntPtr key_ptr = Marshal.StringToHGlobalAnsi(key);
    sbyte * key_sbytePtr = (sbyte *) key_ptr;
    IntPtr value_ptr = Marshal.StringToHGlobalAnsi(value);
    sbyte * value_sbytePtr = (sbyte *) value_ptr;

    bool return_value = LcUSysRegistry_SetString_131_12(
      section_sbytePtr,
      key_sbytePtr,
      value_sbytePtr,
      mode);
    Marshal.FreeHGlobal(section_ptr);
    Marshal.FreeHGlobal(key_ptr);
    Marshal.FreeHGlobal(value_ptr);
    return return_value;
  }

  /// <summary>
  /// These values are passed to native code as plain ints, so changing any number changes what
  /// native code receives; the three-argument overloads all use eUSER_INHERIT.
  /// </summary>
  public enum Mode : int {
    eINSTALL_AS_USER = 14,
    eINSTALL = 4,
    eUSER_INHERIT = 11,
    eUSER = 9,
    eUSER_INHERIT_READ_ONLY = 3,
    eUSER_READ_ONLY = 1,
  }

}
} // namespace clr
} // namespace PelvoTor

///////////////////////////////////////////////////////////////////////////
//
// EXTERNAL
//
///////////////////////////////////////////////////////////////////////////


namespace PelvoTor {
namespace clr {

public partial class LcUSysRegistry : NWBase {

  /// <summary>
  /// Builds the wrapper from an init value handed to the NWBase base constructor; nwiFactory and
  /// FactoryDict use this path.
  /// </summary>
  public LcUSysRegistry(System.ValueType init) : base(init) { }

  /// <summary>
  /// Factory entry that lets FactoryDict build this type from an NWInit value without knowing the
  /// concrete class.
  /// </summary>
  public static NWBase nwiFactory(System.ValueType init) { return new LcUSysRegistry(init); }

  /// <summary>
  /// Wraps an existing native pointer in a managed object, picking the concrete wrapper type by
  /// name.
  /// </summary>
  static public unsafe LcUSysRegistry nwiCreator(System.IntPtr ptr_in, sbyte * ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
    global::LcUSysRegistry * native_ptr = (global::LcUSysRegistry * )ptr_in.ToPointer();
    // A null native pointer gives a null result instead of a wrapper around nothing.
    if(native_ptr == null)
      return null;

    // Only eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type has it
    // cleared before the NWInit is built.
    switch(ptr_type) {
    case NWInit.EPtrType.eDOES_NOT_OWN:
    case NWInit.EPtrType.eREF:
      /* supply the passed in manager */
      break;
    // Any pointer type other than the two above, including owning ones, falls here and drops the
    // manager.
    default:
      manager = null;
      break;
    }

    // Module1.cxb gives the name used for the first lookup, and ptr_name is read starting two
    // characters in; both are prefixed with the managed namespace to form the key FactoryDict
    // uses.
    string nwtype = new string(Module1.cxb(native_ptr, ptr_name + 2));
    string csharp_name = "PelvoTor.clr." + nwtype;

    // Fallback name built directly from ptr_name, tried only if the first name finds no factory.
    string csharp_alt_name = "PelvoTor.clr." + new string(ptr_name + 2);

    // Pointer, pointer type and the possibly cleared manager are packed into the NWInit that
    // FactoryDict passes to the chosen factory.
    NWInit init;
    init.m_nwi_manager = manager;
    init.m_nwi_ptr = native_ptr;
    init.m_nwi_ptr_type = ptr_type;

    NWBase o_ptr = null;
    if(o_ptr == null) {
      // First lookup by the name derived from the native object.
      o_ptr = FactoryDict.Factory(csharp_name, init);
    }
    if(o_ptr == null) {
      // Reached only when the first lookup returned null.
      o_ptr = FactoryDict.Factory(csharp_alt_name, init);
    }

    if(o_ptr == null)
      return null;

    // If FactoryDict builds a type that does not derive from LcUSysRegistry, this cast throws
    // InvalidCastException instead of returning null.
    return (LcUSysRegistry)o_ptr;
  }


  /// <summary>
  /// Equals returns true only for this same instance.
  /// </summary>
  public override bool Equals(object obj) { return object.ReferenceEquals(this, obj); }

  /** \brief Copy the given value into this object */
  public override void nwAssign(object obj) {}
  /// <summary>
  /// No copy is produced: callers of nwCopy get null, and nwAssign above ignores its argument.
  /// </summary>
  public override object nwCopy() { return null; }
  /// <summary>
  /// Fixed type name string, independent of the name lookups done in nwiCreator.
  /// </summary>
  public override string nwType() {
    return "LcUSysRegistry";
  }

  /** \brief Access the unmanaged pointer */
  protected unsafe global::LcUSysRegistry * nwiXPtr() {
    // Reinterprets the pointer held by NWBase as the native LcUSysRegistry type; no null check is
    // made here.
    return (global::LcUSysRegistry * )this.m_nwi_ptr;
  }
  protected unsafe global::LcUSysRegistry * NativePtr {
    get {
      return nwiXPtr();
    }
  }

  /// <summary>
  /// Delete path, used by Dispose(true): calls wrapper_cleanup with false.
  /// </summary>
  void nwiDeleteOwned() {
    this.wrapper_cleanup(false);
  }

  /// <summary>
  /// Detach path, used by Dispose(false): calls wrapper_cleanup with true.
  /// </summary>
  void nwiDetachOwned() {
    // A non-owning pointer reaching the detach path is treated as an internal error and throws
    // LorravexException instead of calling wrapper_cleanup.
    if(NWInit.EPtrType.eDOES_NOT_OWN == this.m_nwi_ptr_type) {
       throw new LorravexException("Internal error: !LcUSysRegistry should be supressed for eDOES_NOT_OWN");
    }
    this.wrapper_cleanup(true);
  }

  /// <summary>
  /// disposing true takes the delete path and false takes the detach path; in both cases
  /// base.Dispose runs in a finally block, so the base class still disposes if cleanup throws.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if(disposing) {
      try {
        nwiDeleteOwned();
      } finally {
        // Runs after nwiDeleteOwned even if it threw, so the base class always sees Dispose(true).
        base.Dispose(true);
      }
    } else {
      // On this path nwiDetachOwned can throw for eDOES_NOT_OWN pointers; the finally below still
      // calls base.Dispose(false) before the exception propagates.
      try {
        nwiDetachOwned();
      } finally {
        base.Dispose(false);
      }
    }
  }
} // end of LcUSysRegistry
} // namespace clr
} // namespace PelvoTor
