/*
 * Wraps a native LcUCIP object and provides static calls that pass begin and end notices for
 * commands, plugins and actions to native functions. Each of those calls copies its string into a
 * temporary ANSI buffer, hands the pointer to the native function, then frees the buffer.
 * nwiCreator wraps an existing native pointer in a managed object by looking up a factory by name.
 * Dispose sends explicit disposal and finalization down separate cleanup paths, and in both cases
 * the base class finishes the job.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
    unsafe public partial class LcUCIP: NWBase
    {
        /// <summary>
        /// Wraps a native object described by init without allocating one, and is the constructor
        /// that nwiFactory uses.
        /// </summary>
        public LcUCIP(System.ValueType init):base(init)
        {
        }

        unsafe public static NWBase nwiFactory(System.ValueType init)
        {
            return new LcUCIP(init);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public static bool IsEnabled()
        {
            byte result = NWBaseInternal.LcUCIP_IsEnabled();
            // Any nonzero byte from native code counts as enabled, and the U1 attribute returns
            // the result as a one-byte bool.
            return result != 0;
        }

        unsafe public static void BeginCommand(string command_name)
        {
            // StringToHGlobalAnsi allocates unmanaged memory that only FreeHGlobal releases, so
            // the pointer is valid only between this line and the free two lines below.
            sbyte* char_command_name = (sbyte*) Marshal.StringToHGlobalAnsi(command_name).ToPointer();
            NWBaseInternal.LcUCIP_BeginCommand(char_command_name);
            Marshal.FreeHGlobal((IntPtr)char_command_name);
        }

        unsafe public static void EndCommand(string command_name)
        {
            sbyte* char_command_name = (sbyte*) Marshal.StringToHGlobalAnsi(command_name).ToPointer();
            NWBaseInternal.LcUCIP_EndCommand(char_command_name);
            Marshal.FreeHGlobal((IntPtr)char_command_name);
        }

        unsafe public static void BeginPlugin(string plugin_name)
        {
            sbyte* char_plugin_name = (sbyte*) Marshal.StringToHGlobalAnsi(plugin_name).ToPointer();
            NWBaseInternal.LcUCIP_BeginPlugin(char_plugin_name);
            Marshal.FreeHGlobal((IntPtr)char_plugin_name);
        }

        unsafe public static void EndPlugin(string plugin_name)
        {
            sbyte* char_plugin_name = (sbyte*) Marshal.StringToHGlobalAnsi(plugin_name).ToPointer();
            NWBaseInternal.LcUCIP_EndPlugin(char_plugin_name);
            Marshal.FreeHGlobal((IntPtr)char_plugin_name);
        }

        unsafe public static void BeginAction(string action_name)
        {
            sbyte* char_action_name = (sbyte*) Marshal.StringToHGlobalAnsi(action_name).ToPointer();
            NWBaseInternal.LcUCIP_BeginAction(char_action_name);
            Marshal.FreeHGlobal((IntPtr)char_action_name);
        }

        unsafe public static void EndAction(string action_name)
        {
            sbyte* char_action_name = (sbyte*) Marshal.StringToHGlobalAnsi(action_name).ToPointer();
            NWBaseInternal.LcUCIP_EndAction(char_action_name);
            Marshal.FreeHGlobal((IntPtr)char_action_name);
        }

        unsafe public static LcUCIP nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
        {
            // A null native pointer gives a null wrapper before any name lookup or factory call
            // happens.
            global::LcUCIP* result = (global::LcUCIP*) ptr_in.ToPointer();
            NWBase ret;
            string type_name;
            string name1;
            string name2;
            if (result == null)
                return null;
            // Only eDOES_NOT_OWN and eREF keep the caller's manager, and every other pointer type
            // builds the wrapper with a null manager.
            switch (ptr_type)
            {
                case NWInit.EPtrType.eDOES_NOT_OWN:
                case NWInit.EPtrType.eREF:
                    break;
                default:
                {
                    manager = null;
                    break;
                }
            }
            // Both names skip the first two characters of ptr_name. name2 is worked out by
            // ResolveTypeName from both the object and that suffix, while type_name prefixes the
            // raw suffix directly. For a suffix "Foo", type_name becomes "PelvoTor.clr.Foo".
            name2 = new string(NWBaseInternal.ResolveTypeName(result, ptr_name + 2));
            name1 = "PelvoTor.clr." + name2;
            type_name = "PelvoTor.clr." + new string(ptr_name + 2);
            NWInit init;
            init.m_nwi_ptr = result;
            init.m_nwi_ptr_type = ptr_type;
            init.m_nwi_manager = manager;
            // The resolved name is tried first and the raw name second, and if no factory is
            // registered under either, the result is null.
            ret = FactoryDict.Factory(name1, init);
            if (null == ret)
            {
                ret = FactoryDict.Factory(type_name, init);
                if (null == ret)
                    return null;
            }
            // If a factory returns an object not derived from LcUCIP, the cast throws
            // InvalidCastException.
            return (LcUCIP)ret;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public override bool Equals(object obj)
        {
            return false;
        }

        unsafe public override void nwAssign(object obj)
        {
        }

        unsafe public override object nwCopy()
        {
            return null;
        }

        unsafe public override string nwType()
        {
            // This is a fixed string that does not depend on what ResolveTypeName would report for
            // the native object.
            return "LcUCIP";
        }

        unsafe protected global::LcUCIP* nwiXPtr()
        {
            // Reinterprets the base class's stored pointer as this native type with no type check.
            return (global::LcUCIP*) m_nwi_ptr;
        }

        unsafe protected global::LcUCIP* NativePtr
        {
            get
            {
                return nwiXPtr();
            }
        }

        unsafe void _Dispose(bool m)
        {
            // This is the explicit-disposal path, and it passes false to wrapper_cleanup.
            wrapper_cleanup(false);
        }

        unsafe void _Destruct()
        {
            // This is the finalizer path. A wrapper that does not own its native object must never
            // reach it, and if one does, it throws instead of cleaning up.
            if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
                throw new LorravexException("Internal error: !LcUCIP should be supressed for eDOES_NOT_OWN");
            wrapper_cleanup(true);
        }

        unsafe protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool m)
        {
            // m is true for explicit disposal and false for finalization. The finally blocks make
            // sure base.Dispose runs even if the type's own cleanup throws.
            if (m)
            {
                try
                {
                    _Dispose(m);
                }
                finally
                {
                    base.Dispose(true);
                }
            } else {
                try
                {
                    _Destruct();
                }
                finally
                {
                    base.Dispose(m);
                }
            }
        }
    }
}
