/*
 * Gives managed code static access to a native option store in which each option is addressed by a
 * text path, plus the wrapper plumbing for native option objects. Each path method copies the
 * path, and any class name, into unmanaged ANSI memory. It turns bools into 1 or 0 and wrapper
 * objects into their native handles, calls one NativeMethods entry point, frees the copies, and
 * turns an int result into bool by a nonzero test. The Define overloads of each kind form a
 * ladder: shorter forms pass profile 0, flags 0, a null class name and a null validator. No
 * managed state is kept between calls.
 */
using System;
using System.Runtime.InteropServices;
namespace PelvoTor.clr
{
	public partial class LcUOption : NWBase
	{
		/// <summary>
		/// Hands init straight to NWBase, which stores the native pointer that nwiXPtr later reads
		/// back as m_nwi_ptr.
		/// </summary>
		public LcUOption(ValueType init) : base(init)
		{
		}

		/// <summary>
		/// Static creator with a ValueType-in, NWBase-out shape; it only wraps init in a new
		/// LcUOption and returns it typed as the base class.
		/// </summary>
		public static NWBase nwiFactory(ValueType init)
		{
			return new LcUOption(init);
		}

		public static void DefineInt32(string path, int default_value)
		{
			// StringToHGlobalAnsi copies the path into unmanaged memory as a null-terminated ANSI
			// string. Characters the system ANSI code page cannot hold are not kept as written, so
			// two paths that differ only in such characters may reach the native side alike.
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				// Shortest form. The zero Profile value, flags 0u, and null class-name and
				// validator pointers fill the remaining native parameters. The longer overloads
				// below replace these one at a time, left to right.
				NativeMethods.LcUOption_DefineInt32((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			// The copy is freed only once the native call has returned, so the native side sees
			// the pointer only for the duration of that call.
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Same as the two-argument form except that the caller's profile replaces the zero
		/// profile.
		/// </summary>
		public static void DefineInt32(string path, int default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				// The managed Profile is cast to the native enum of the same name, so its numeric
				// value passes unchanged, including values that are not named members.
				NativeMethods.LcUOption_DefineInt32((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Adds flags to the profile form; class name and validator are still sent as null.
		/// </summary>
		public static void DefineInt32(string path, int default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				// Flags are cast to uint with no range check. A value built by OR-ing several Flag
				// members therefore arrives as that same bit pattern: for example, 1 | 4 arrives
				// as 5u.
				NativeMethods.LcUOption_DefineInt32((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Adds a class name. From here on two unmanaged copies exist and both must be freed after
		/// the call.
		/// </summary>
		public static void DefineInt32(string path, int default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			// Here class_name_ptr receives the ANSI copy of path and sbyte_ptr that of class_name.
			// The call below keeps that pairing, with the path as the first argument and the class
			// name as the fifth.
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			// StringToHGlobalAnsi returns IntPtr.Zero for a null string. A null class_name
			// therefore reaches the native call as a null pointer, the same value the shorter
			// overloads pass.
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				NativeMethods.LcUOption_DefineInt32((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			// Both copies are freed after the call. FreeHGlobal does nothing for IntPtr.Zero, so a
			// null class_name needs no special case here.
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Fullest Int32 form, where every native parameter comes from the caller.
		/// </summary>
		public static void DefineInt32(string path, int default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				// The validator wrapper is reduced to its native handle. A null validator leaves
				// this null, which matches what the shorter overloads pass.
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineInt32((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Float definitions repeat the Int32 ladder exactly, with a double default that passes to
		/// the native side unchanged.
		/// </summary>
		public static void DefineFloat(string path, double default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineFloat(string path, double default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			// As in the Int32 class-name form, class_name_ptr holds the path and sbyte_ptr the
			// class name.
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				NativeMethods.LcUOption_DefineFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Fullest float form; the validator handle is taken as in DefineInt32.
		/// </summary>
		public static void DefineFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Same five-step ladder as DefineFloat, but it calls the linear native entry point. It is
		/// paired by name with GetLinearFloat and SetLinearFloat further down.
		/// </summary>
		public static void DefineLinearFloat(string path, double default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineLinearFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineLinearFloat(string path, double default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineLinearFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineLinearFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineLinearFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineLinearFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				NativeMethods.LcUOption_DefineLinearFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineLinearFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineLinearFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Angular counterpart of the same ladder; only the native entry point differs from
		/// DefineFloat and DefineLinearFloat.
		/// </summary>
		public static void DefineAngularFloat(string path, double default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineAngularFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineAngularFloat(string path, double default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineAngularFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineAngularFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineAngularFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineAngularFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				NativeMethods.LcUOption_DefineAngularFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineAngularFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineAngularFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Boolean definitions follow the same ladder, but the default must first become an int
		/// because the native parameter is an int.
		/// </summary>
		public static void DefineBoolean(string path, bool default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int _default_value;
			// true is sent as 1 and false as 0; no other value can reach the native side from
			// here.
			_default_value = default_value ? 1 : 0;
			unsafe
			{
				NativeMethods.LcUOption_DefineBoolean((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineBoolean(string path, bool default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int _default_value;
			_default_value = default_value ? 1 : 0;
			unsafe
			{
				NativeMethods.LcUOption_DefineBoolean((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineBoolean(string path, bool default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int _default_value;
			_default_value = default_value ? 1 : 0;
			unsafe
			{
				NativeMethods.LcUOption_DefineBoolean((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Class-name form: both ANSI copies are made before the bool conversion. Neither step
		/// depends on the other, so their order does not matter.
		/// </summary>
		public static void DefineBoolean(string path, bool default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			int _default_value;
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			_default_value = default_value ? 1 : 0;
			unsafe
			{
				NativeMethods.LcUOption_DefineBoolean((sbyte*)class_name_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Fullest Boolean form. The path, class name and converted default are prepared before the
		/// validator handle is taken inside the unsafe block.
		/// </summary>
		public static void DefineBoolean(string path, bool default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			int _default_value;
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			_default_value = default_value ? 1 : 0;
			unsafe
			{
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineBoolean((sbyte*)class_name_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Time definitions take a 64-bit long default and pass it unchanged through the same
		/// five-overload ladder.
		/// </summary>
		public static void DefineTime(string path, long default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineTime((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineTime(string path, long default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineTime((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineTime(string path, long default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineTime((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineTime(string path, long default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				NativeMethods.LcUOption_DefineTime((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineTime(string path, long default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			unsafe
			{
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineTime((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// The default is itself a native object. Its handle is passed, and a null LcUName sends a
		/// null pointer as the default value.
		/// </summary>
		public static void DefineName(string path, LcUName default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUName* _default_value = null;
				if (default_value != null)
				{
					_default_value = (global::LcUName*)default_value.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineName((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineName(string path, LcUName default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUName* _default_value = null;
				if (default_value != null)
				{
					_default_value = (global::LcUName*)default_value.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineName((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineName(string path, LcUName default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUName* _default_value = null;
				if (default_value != null)
				{
					_default_value = (global::LcUName*)default_value.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineName((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// In this form the class-name copy is made inside the unsafe block, after the default
		/// handle is taken, and both copies are freed there once the call returns.
		/// </summary>
		public static void DefineName(string path, LcUName default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUName* _default_value = null;
				if (default_value != null)
				{
					_default_value = (global::LcUName*)default_value.Handle.ToPointer();
				}
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				NativeMethods.LcUOption_DefineName((sbyte*)class_name_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
		}

		/// <summary>
		/// Fullest Name form. It combines the default handle, the class-name copy and the validator
		/// handle before a single native call.
		/// </summary>
		public static void DefineName(string path, LcUName default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUName* _default_value = null;
				if (default_value != null)
				{
					_default_value = (global::LcUName*)default_value.Handle.ToPointer();
				}
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineName((sbyte*)class_name_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
		}

		/// <summary>
		/// Sets take no validator, so the native call has five arguments. The set's handle, or null
		/// for a null set, stands where other kinds put their default value.
		/// </summary>
		public static void DefineSet(string path, LcUOptionSet set)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUOptionSet* _set = null;
				if (set != null)
				{
					_set = (global::LcUOptionSet*)set.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineSet((sbyte*)sbyte_ptr.ToPointer(), _set, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineSet(string path, LcUOptionSet set, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUOptionSet* _set = null;
				if (set != null)
				{
					_set = (global::LcUOptionSet*)set.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineSet((sbyte*)sbyte_ptr.ToPointer(), _set, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static void DefineSet(string path, LcUOptionSet set, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUOptionSet* _set = null;
				if (set != null)
				{
					_set = (global::LcUOptionSet*)set.Handle.ToPointer();
				}
				NativeMethods.LcUOption_DefineSet((sbyte*)sbyte_ptr.ToPointer(), _set, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Fullest Set form. It ends at the class name because DefineSet has no validator
		/// parameter.
		/// </summary>
		public static void DefineSet(string path, LcUOptionSet set, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUOptionSet* _set = null;
				if (set != null)
				{
					_set = (global::LcUOptionSet*)set.Handle.ToPointer();
				}
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				NativeMethods.LcUOption_DefineSet((sbyte*)class_name_ptr.ToPointer(), _set, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer());
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
		}

		/// <summary>
		/// Same argument ladder as DefineInt32, but the native call returns an int. The path copy
		/// is freed before returning, so the value is held in result in the meantime.
		/// </summary>
		public static int DefineGetInt32(string path, int default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetInt32((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static int DefineGetInt32(string path, int default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetInt32((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static int DefineGetInt32(string path, int default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetInt32((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		/// <summary>
		/// Class-name form: the class-name copy is made, used and freed within the unsafe block,
		/// and result is returned after the block ends.
		/// </summary>
		public static int DefineGetInt32(string path, int default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				result = NativeMethods.LcUOption_DefineGetInt32((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
			return result;
		}

		public static int DefineGetInt32(string path, int default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				result = NativeMethods.LcUOption_DefineGetInt32((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
			return result;
		}

		/// <summary>
		/// Float counterpart of DefineGetInt32; the double returned by the native call is passed
		/// back unchanged.
		/// </summary>
		public static double DefineGetFloat(string path, double default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static double DefineGetFloat(string path, double default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static double DefineGetFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetFloat((sbyte*)sbyte_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static double DefineGetFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				result = NativeMethods.LcUOption_DefineGetFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
			return result;
		}

		public static double DefineGetFloat(string path, double default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				result = NativeMethods.LcUOption_DefineGetFloat((sbyte*)class_name_ptr.ToPointer(), default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
				Marshal.FreeHGlobal(class_name_ptr);
				Marshal.FreeHGlobal(sbyte_ptr);
			}
			return result;
		}

		/// <summary>
		/// Converts in both directions. A true default goes in as 1, and any nonzero native result
		/// comes back as true, so a returned 2 or -1 also reads as true.
		/// </summary>
		public static bool DefineGetBoolean(string path, bool default_value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			int _default_value;
			_default_value = (default_value ? 1 : 0);
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetBoolean((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)0, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool DefineGetBoolean(string path, bool default_value, LcUOptionSet.Profile profile)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			int _default_value;
			_default_value = (default_value ? 1 : 0);
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetBoolean((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, 0u, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool DefineGetBoolean(string path, bool default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			int _default_value;
			_default_value = (default_value ? 1 : 0);
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetBoolean((sbyte*)sbyte_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)null, (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool DefineGetBoolean(string path, bool default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			int _default_value;
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			_default_value = (default_value ? 1 : 0);
			unsafe
			{
				result = NativeMethods.LcUOption_DefineGetBoolean((sbyte*)class_name_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), (global::LcUOptionValidator*)null);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// Fullest DefineGetBoolean form. The result is still reduced by the nonzero test after
		/// both copies are freed.
		/// </summary>
		public static bool DefineGetBoolean(string path, bool default_value, LcUOptionSet.Profile profile, LcUOptionSet.Flag flags, string class_name, LcUOptionValidator validator)
		{
			IntPtr class_name_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			int _default_value;
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(class_name);
			_default_value = (default_value ? 1 : 0);
			unsafe
			{
				global::LcUOptionValidator* _validator = null;
				if (validator != null)
				{
					_validator = (global::LcUOptionValidator*)validator.Handle.ToPointer();
				}
				result = NativeMethods.LcUOption_DefineGetBoolean((sbyte*)class_name_ptr.ToPointer(), _default_value, (global::LcUOptionSet.Profile)profile, (uint)flags, (sbyte*)sbyte_ptr.ToPointer(), _validator);
			}
			Marshal.FreeHGlobal(class_name_ptr);
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// b is sent as 1 or 0 together with the path; nothing comes back to the caller.
		/// </summary>
		public static void DefineOrdered(string path, bool b)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_DefineOrdered((sbyte*)sbyte_ptr.ToPointer(), b ? 1 : 0);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Takes only the path and returns nothing, so the caller gets no indication of whether an
		/// option existed there.
		/// </summary>
		public static void Undefine(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_Undefine((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Sends only the path and the set's handle (null for a null set); unlike DefineSet, it
		/// takes no profile, flags or class name.
		/// </summary>
		public static void RedefineSet(string path, LcUOptionSet set)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUOptionSet* _set = null;
				if (set != null)
				{
					_set = (global::LcUOptionSet*)set.Handle.ToPointer();
				}
				NativeMethods.LcUOption_RedefineSet((sbyte*)sbyte_ptr.ToPointer(), _set);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// ret is an output object: its native handle is passed for the native call to fill, and a
		/// null ret sends a null pointer. No success value is returned, unlike TryGetData.
		/// </summary>
		public static void GetData(string path, LcUData ret)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				global::LcUData* _ret = null;
				if (ret != null)
				{
					_ret = (global::LcUData*)ret.Handle.ToPointer();
				}
				NativeMethods.LcUOption_GetData((sbyte*)sbyte_ptr.ToPointer(), _ret);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		/// <summary>
		/// Returns the native int unchanged with no success flag. TryGetData is the read in this
		/// file that reports success as a bool.
		/// </summary>
		public static int GetInt32(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_GetInt32((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		/// <summary>
		/// The plain, linear and angular float readers differ only in which native entry point they
		/// call; each returns the double as given.
		/// </summary>
		public static double GetFloat(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				result = NativeMethods.LcUOption_GetFloat((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static double GetLinearFloat(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				result = NativeMethods.LcUOption_GetLinearFloat((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		public static double GetAngularFloat(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			double result;
			unsafe
			{
				result = NativeMethods.LcUOption_GetAngularFloat((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		/// <summary>
		/// The native int is reduced to bool by a nonzero test, the same rule the DefineGetBoolean
		/// methods use.
		/// </summary>
		public static bool GetBoolean(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_GetBoolean((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// Returns the 64-bit native time value unchanged.
		/// </summary>
		public static long GetTime(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			long result;
			unsafe
			{
				result = NativeMethods.LcUOption_GetTime((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result;
		}

		/// <summary>
		/// Same handle passing as GetData, but the native int result becomes a bool. TryGetBoolean,
		/// TryGetFloat and GetName are all built on this method.
		/// </summary>
		public static bool TryGetData(string path, LcUData ret)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				global::LcUData* _ret = null;
				if (ret != null)
				{
					_ret = (global::LcUData*)ret.Handle.ToPointer();
				}
				result = NativeMethods.LcUOption_TryGetData((sbyte*)sbyte_ptr.ToPointer(), _ret);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// The Set methods return the native success code as a bool. A false result means the store
		/// did not accept the value, for example because a validator rejected it or the path has no
		/// option of that kind.
		/// </summary>
		/// <summary>
		/// Reads a Boolean option into value; false, leaving value as it was, when the path holds
		/// no Boolean option.
		/// </summary>
		public static bool TryGetBoolean(string path, ref bool value)
		{
			// A fresh LcUData is made for each call and filled by TryGetData. The ||
			// short-circuits, so IsBoolean is not asked when the read itself failed.
			LcUData data = new LcUData();
			if (!TryGetData(path, data) || !data.IsBoolean())
			{
				return false;
			}
			// GetSafeBoolean is reached only after both checks passed.
			value = data.GetSafeBoolean();
			return true;
		}

		/// <summary>
		/// Reads a float option (plain, linear or angular) into value; false, leaving value as it
		/// was, when the path holds none.
		/// </summary>
		public static bool TryGetFloat(string path, ref double value)
		{
			// Same pattern as TryGetBoolean with a scratch LcUData, but the type check accepts any
			// float kind.
			LcUData data = new LcUData();
			if (!TryGetData(path, data) || !data.IsAnyFloat())
			{
				return false;
			}
			// GetSafeAnyFloat is called only once IsAnyFloat has held.
			value = data.GetSafeAnyFloat();
			return true;
		}

		/// <summary>
		/// Stores a value of the option's own type at path.
		/// </summary>
		public static bool SetData(string path, LcUData data)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				// data is passed by native handle; a null data becomes a null pointer. The bool
				// returned is result != 0, so any nonzero code counts as accepted.
				global::LcUData* _data = null;
				if (data != null)
				{
					_data = (global::LcUData*)data.Handle.ToPointer();
				}
				result = NativeMethods.LcUOption_SetData((sbyte*)sbyte_ptr.ToPointer(), _data);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// The name held by the Name option at path, or null.
		/// </summary>
		public static LcUName GetName(string path)
		{
			// TryGetData and IsName reject a missing or non-name option before any raw memory is
			// read below.
			LcUData data = new LcUData();
			if (!TryGetData(path, data) || !data.IsName())
			{
				return null;
			}
			unsafe
			{
				// Reads the pointer-sized value at byte offset 8 of the native LcUData and wraps
				// it with eDOES_NOT_OWN and a null manager. This only holds if the native data
				// layout keeps that field at offset 8.
				return new LcUName(new NWInit(*(void**)((byte*)data.Handle.ToPointer() + 8), NWInit.EPtrType.eDOES_NOT_OWN, null));
			}
		}

		/// <summary>
		/// The root of the option store, every option below it; the lock is held by the caller
		/// while the set is used.
		/// </summary>
		public static LcUOptionSet GetRoot(LcUOptionLock option_lock)
		{
			unsafe
			{
				// Passing null as the path to LcUOption_GetSet is what asks for the root here.
				// Unlike GetSet, the result is wrapped with no null check and marked
				// eDOES_NOT_OWN.
				return new LcUOptionSet(new NWInit(NativeMethods.LcUOption_GetSet(null), NWInit.EPtrType.eDOES_NOT_OWN, null));
			}
		}

		/// <summary>
		/// The option set at path, or null.
		/// </summary>
		public static LcUOptionSet GetSet(string path, LcUOptionLock option_lock)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			// The try/finally frees the path copy on every exit, including the return from inside
			// the unsafe block and any exception thrown by the native call.
			try
			{
				unsafe
				{
					global::LcUOptionSet* set = NativeMethods.LcUOption_GetSet((sbyte*)sbyte_ptr.ToPointer());
					// A null native pointer yields null rather than a wrapper around nothing.
					// Otherwise the wrapper is marked eDOES_NOT_OWN, the pointer type that
					// nwi_check_supp refuses on the finalizer path.
					return set == null ? null : new LcUOptionSet(new NWInit(set, NWInit.EPtrType.eDOES_NOT_OWN, null));
				}
			}
			finally
			{
				Marshal.FreeHGlobal(sbyte_ptr);
			}
		}

		/// <summary>
		/// Each Set method copies the path, sends the value, frees the copy and reduces the native
		/// int to bool by a nonzero test.
		/// </summary>
		public static bool SetInt32(string path, int value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_SetInt32((sbyte*)sbyte_ptr.ToPointer(), value);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool SetFloat(string path, double value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_SetFloat((sbyte*)sbyte_ptr.ToPointer(), value);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool SetLinearFloat(string path, double value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_SetLinearFloat((sbyte*)sbyte_ptr.ToPointer(), value);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool SetAngularFloat(string path, double value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_SetAngularFloat((sbyte*)sbyte_ptr.ToPointer(), value);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool SetBoolean(string path, bool value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				// The bool is sent as 1 or 0, matching how DefineBoolean sends its default.
				result = NativeMethods.LcUOption_SetBoolean((sbyte*)sbyte_ptr.ToPointer(), value ? 1 : 0);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		public static bool SetTime(string path, long value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_SetTime((sbyte*)sbyte_ptr.ToPointer(), value);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// The name is passed by handle; a null LcUName sends a null pointer as the new value.
		/// </summary>
		public static bool SetName(string path, LcUName value)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				global::LcUName* _value = null;
				if (value != null)
				{
					_value = (global::LcUName*)value.Handle.ToPointer();
				}
				result = NativeMethods.LcUOption_SetName((sbyte*)sbyte_ptr.ToPointer(), _value);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// id is sent as given. The result follows the same nonzero-is-success rule as the Set
		/// methods.
		/// </summary>
		public static bool SetHelpIdForSet(string path, int id)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_SetHelpIdForSet((sbyte*)sbyte_ptr.ToPointer(), id);
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// Takes only the path and returns nothing; HasDefaults below is the matching query for the
		/// same path.
		/// </summary>
		public static void ResetToDefaults(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			unsafe
			{
				NativeMethods.LcUOption_ResetToDefaults((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
		}

		public static bool HasDefaults(string path)
		{
			IntPtr sbyte_ptr = Marshal.StringToHGlobalAnsi(path);
			int result;
			unsafe
			{
				result = NativeMethods.LcUOption_HasDefaults((sbyte*)sbyte_ptr.ToPointer());
			}
			Marshal.FreeHGlobal(sbyte_ptr);
			return result != 0;
		}

		/// <summary>
		/// These last three statics take no path. Their managed NativeMethods declarations take and
		/// return bool directly, so no 0/1 conversion happens here.
		/// </summary>
		public static void ReapplyNameOverrides()
		{
			NativeMethods.LcUOption_ReapplyNameOverrides();
		}

		public static void DisableComputedOptions(bool b)
		{
			NativeMethods.LcUOption_DisableComputedOptions(b);
		}

		public static bool AreComputedOptionsDisabled()
		{
			return NativeMethods.LcUOption_AreComputedOptionsDisabled();
		}

		/// <summary>
		/// Builds the managed wrapper for a native LcUOption pointer by asking FactoryDict for a
		/// type by name. Returns null for a null pointer, or when neither candidate name is known
		/// to FactoryDict.
		/// </summary>
		public static unsafe LcUOption nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			global::LcUOption* _ptr = (global::LcUOption*)ptr_in.ToPointer();
			if (_ptr == null)
			{
				return null;
			}
			// Only eDOES_NOT_OWN and eREF keep the caller's manager; every other pointer type has
			// it set to null before it is stored in init.
			switch (ptr_type)
			{
			default:
				manager = null;
				break;
			case NWInit.EPtrType.eDOES_NOT_OWN:
			case NWInit.EPtrType.eREF:
				break;
			}
			// ptr_name is read from its third byte onward, both here and for dotNetSelf.
			// LcUOption_getclassname gives a name that is tried before the plain one.
			string dotNetOverride = new string(NativeMethods.LcUOption_getclassname(_ptr, ptr_name + 2));
			// Both candidate names get the "PelvoTor.clr." namespace prefix because FactoryDict
			// keys are full managed type names. A reported name of "X" is therefore looked up as
			// "PelvoTor.clr.X".
			string dotNetOverrideSelf = "PelvoTor.clr." + dotNetOverride;
			string dotNetSelf = "PelvoTor.clr." + new string(ptr_name + 2);
			// The NWInit fields are set one by one, and the same struct is handed to both factory
			// attempts.
			NWInit init;
			init.m_nwi_ptr = _ptr;
			init.m_nwi_ptr_type = ptr_type;
			init.m_nwi_manager = manager;
			// The override name is tried first and the plain name is the fallback. If the name
			// reported by the native side has no registered type, the lookup by ptr_name decides
			// instead.
			NWBase retval = FactoryDict.Factory(dotNetOverrideSelf, init);
			if (retval == null)
			{
				retval = FactoryDict.Factory(dotNetSelf, init);
				if (retval == null)
				{
					return null;
				}
			}
			// The cast throws InvalidCastException if the type the factory built under either key
			// is not an LcUOption.
			return (LcUOption)retval;
		}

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

		/// <summary>
		/// Gives the fixed short type name, without the namespace prefix that the FactoryDict keys
		/// above carry.
		/// </summary>
		public override string nwType()
		{
			return "LcUOption";
		}

		/// <summary>
		/// Reinterprets the base field m_nwi_ptr as the native option type. No null check is made,
		/// so a wrapper around null returns null here.
		/// </summary>
		protected unsafe global::LcUOption* nwiXPtr()
		{
			return (global::LcUOption*)m_nwi_ptr;
		}

		/// <summary>
		/// Property form of nwiXPtr for use by derived classes.
		/// </summary>
		protected unsafe global::LcUOption* NativePtr
		{
			get
			{
				return nwiXPtr();
			}
		}

		/// <summary>
		/// Explicit-dispose route: cleanup runs with false.
		/// </summary>
		private unsafe void nwi_check_run()
		{
			wrapper_cleanup(false);
		}

		/// <summary>
		/// Finalizer route. A wrapper marked eDOES_NOT_OWN raises LorravexException here instead of
		/// being cleaned up; any other pointer type runs wrapper_cleanup(true).
		/// </summary>
		private unsafe void nwi_check_supp()
		{
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			{
				throw new LorravexException("Internal error: !LcUOption should be supressed for eDOES_NOT_OWN");
			}
			wrapper_cleanup(true);
		}

		/// <summary>
		/// d true is the explicit Dispose path and d false the finalizer path. Each runs its check
		/// first and then, in finally, base.Dispose with the same flag, so base cleanup runs even
		/// if the check throws; that exception then continues after base.Dispose returns.
		/// </summary>
		protected override void Dispose(bool d)
		{
			if (d)
			{
				try
				{
					nwi_check_run();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					nwi_check_supp();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
