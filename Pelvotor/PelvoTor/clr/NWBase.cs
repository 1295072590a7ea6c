/*
 * Wraps a native pointer in a managed object that records how the pointer is held
 * (NWInit.EPtrType) and which IObjectManager tracks it. nwiInit stores all three, falls back to
 * the shared GlobalObjectManager when no manager is given, registers the wrapper, calls the nwiRef
 * hook and suppresses finalization for eDOES_NOT_OWN pointers. Identity is by Handle, so two
 * wrappers over the same address compare equal. The v0000 and v0600 IObj interfaces are
 * implemented explicitly, and each forwards through a virtual v0000_ or v0600_ method to the
 * common member, so subclasses can override per interface.
 */
using PelvoTor.api.v0000;
using PelvoTor.api.v0600;
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
	public class NWBase : MarshalByRefObject, api.v0000.IObj, api.v0600.IObj, IDisposable
	{
		protected static IObjectManager m_s_nwi_manager;
		protected IObjectManager m_nwi_manager;
		protected unsafe void* m_nwi_ptr;
		protected NWInit.EPtrType m_nwi_ptr_type;

		public virtual void nwAssign(object obj)
		{
		}

		public virtual object nwCopy()
		{
			return null;
		}

		public virtual string nwType()
		{
			return "NWBase";
		}

		/// <summary>
		/// init is boxed, and a non-null value is unboxed as NWInit, so any other value type throws
		/// InvalidCastException. Passing null skips nwiInit, which leaves the pointer null, the
		/// type at its default eINVALID and no manager registration.
		/// </summary>
		public unsafe NWBase(ValueType init)
		{
			if (init != null)
			{
				nwiInit(((NWInit)init).m_nwi_ptr, ((NWInit)init).m_nwi_ptr_type, ((NWInit)init).m_nwi_manager);
			}
		}

		public virtual void wrapper_cleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
		}

		public virtual int HashCode()
		{
			return 0;
		}

		public virtual nint nwId()
		{
			return Handle;
		}

		/// <summary>
		/// obj must be null or an NWBase, because it is cast without a check. Distinct wrappers
		/// match when their Handles are equal, including two wrappers whose pointers are both null.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool nwRefEquals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj != null)
			{
				nint otherHandle = ((NWBase)obj).Handle;
				if (Handle == otherHandle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Two nulls are equal through ReferenceEquals, and exactly one null gives false. Otherwise
		/// the Handles are compared.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool nwRefsEqual(NWBase obj1, NWBase obj2)
		{
			if (ReferenceEquals(obj1, obj2))
			{
				return true;
			}
			if ((obj1 == null) != (obj2 == null))
			{
				return false;
			}
			return obj1.Handle == obj2.Handle;
		}

		public static void nwiInternalSwigCheckOwn(NWBase instance)
		{
			if (instance != null)
			{
				NWInit.EPtrType nwPtrType = instance.m_nwi_ptr_type;
				// Only eOWN and eREF count as owned; any other type is rejected.
				if (nwPtrType != NWInit.EPtrType.eOWN && nwPtrType != NWInit.EPtrType.eREF)
				{
					throw new ArgumentException("Argument wasn't owned !");
				}
			}
		}

		/// <summary>
		/// Gives up ownership: an eOWN or eREF wrapper becomes eDOES_NOT_OWN and its finalizer is
		/// suppressed. A second call on the same wrapper therefore throws, because eDOES_NOT_OWN is
		/// not accepted; null is ignored.
		/// </summary>
		public static void nwiInternalSwigRelease(NWBase instance)
		{
			if (instance != null)
			{
				NWInit.EPtrType nwPtrType = instance.m_nwi_ptr_type;
				if (nwPtrType == NWInit.EPtrType.eOWN || nwPtrType == NWInit.EPtrType.eREF)
				{
					instance.m_nwi_ptr_type = NWInit.EPtrType.eDOES_NOT_OWN;
					GC.SuppressFinalize(instance);
				}
				else
				{
					throw new ArgumentException("Argument wasn't owned !");
				}
			}
		}

		/// <summary>
		/// A null pointer throws first. A const call throws only when a manager is set and
		/// disallows const calls, so a wrapper with no manager accepts them.
		/// </summary>
		public unsafe void nwiRuntimeChecks([MarshalAs(UnmanagedType.U1)] bool constmethod)
		{
			if (m_nwi_ptr == null)
			{
				throw new LorravexException("Internal pointer is invalid");
			}
			if (constmethod && m_nwi_manager != null && !m_nwi_manager.AllowConstMethodCalls)
			{
				throw new LorravexException("Method marked as const");
			}
		}

		string api.v0000.IObj.nwType => nwType();

		nint api.v0000.IObj.nwId => nwId();

		public virtual void v0000_nwAssign(api.v0000.IObj obj)
		{
			nwAssign(obj);
		}

		void api.v0000.IObj.nwAssign(api.v0000.IObj obj)
		{
			v0000_nwAssign(obj);
		}

		/// <summary>
		/// The base nwCopy returns null and the cast passes null through, so without an override
		/// both versioned copy paths return null.
		/// </summary>
		public virtual api.v0000.IObj v0000_nwCopy()
		{
			return (NWBase)nwCopy();
		}

		api.v0000.IObj api.v0000.IObj.nwCopy()
		{
			return v0000_nwCopy();
		}

		public virtual bool v0000_nwRefEquals(api.v0000.IObj obj)
		{
			return nwRefEquals(obj);
		}

		bool api.v0000.IObj.nwRefEquals(api.v0000.IObj obj)
		{
			return v0000_nwRefEquals(obj);
		}

		string api.v0600.IObj.nwType => nwType();

		nint api.v0600.IObj.nwId => nwId();

		public virtual void v0600_nwAssign(api.v0600.IObj obj)
		{
			nwAssign(obj);
		}

		void api.v0600.IObj.nwAssign(api.v0600.IObj obj)
		{
			v0600_nwAssign(obj);
		}

		public virtual api.v0600.IObj v0600_nwCopy()
		{
			return (NWBase)nwCopy();
		}

		api.v0600.IObj api.v0600.IObj.nwCopy()
		{
			return v0600_nwCopy();
		}

		public virtual bool v0600_nwRefEquals(api.v0600.IObj obj)
		{
			return nwRefEquals(obj);
		}

		bool api.v0600.IObj.nwRefEquals(api.v0600.IObj obj)
		{
			return v0600_nwRefEquals(obj);
		}

		/// <summary>
		/// Shared by every wrapper but read only in nwiInit and the ObjectManager setter, so
		/// changing it later leaves already registered wrappers where they are.
		/// </summary>
		public static IObjectManager GlobalObjectManager
		{
			get
			{
				return m_s_nwi_manager;
			}
			set
			{
				m_s_nwi_manager = value;
			}
		}

		public IObjectManager ObjectManager
		{
			get
			{
				return m_nwi_manager;
			}
			// Removes the wrapper from its current manager before switching. Null selects the
			// global manager, and assigning the current manager again removes it and then re-adds
			// it.
			set
			{
				if (m_nwi_manager != null)
				{
					m_nwi_manager.RemoveObject(this);
				}
				m_nwi_manager = value;
				if (value == null)
				{
					m_nwi_manager = GlobalObjectManager;
				}
				if (m_nwi_manager != null)
				{
					m_nwi_manager.AddObject(this);
				}
			}
		}

		public unsafe IntPtr Handle
		{
			get
			{
				return (IntPtr)m_nwi_ptr;
			}
			// Replaces only the pointer; the ownership type and manager registration stay as they
			// were.
			set
			{
				m_nwi_ptr = (void*)value;
			}
		}

		public NWInit.EPtrType nwiPtrType
		{
			get
			{
				return m_nwi_ptr_type;
			}
			set
			{
				m_nwi_ptr_type = value;
			}
		}

		/// <summary>
		/// Drops the manager reference without calling RemoveObject, then runs
		/// wrapper_cleanup(false), which is empty in this class.
		/// </summary>
		public virtual void InvalidateObject()
		{
			m_nwi_manager = null;
			wrapper_cleanup(false);
		}

		protected virtual void nwiRef()
		{

		}

		/// <summary>
		/// The error a wrapper's finalizer raises when it runs for a reference (eREF) wrapper, whose
		/// finalization should have been suppressed.
		/// </summary>
		protected static LorravexException this_should_be_suppressed_for_ptr_types(string name)
		{
			return new LorravexException("Internal error: " + name + " should be supressed for eREF");
		}

		/// <summary>
		/// Module1.cup is called before any field is set. Registration and nwiRef run only after
		/// the pointer and type are stored, so nwiRef overrides can see them. Only eDOES_NOT_OWN
		/// suppresses the finalizer here.
		/// </summary>
		public unsafe void nwiInit(void* ptr, NWInit.EPtrType ptr_type, IObjectManager manager)
		{
			Module1.cup();
			m_nwi_ptr = ptr;
			m_nwi_ptr_type = ptr_type;
			m_nwi_manager = manager;
			if (manager == null)
			{
				m_nwi_manager = GlobalObjectManager;
			}
			if (m_nwi_manager != null)
			{
				m_nwi_manager.AddObject(this);
			}
			nwiRef();
			if (NWInit.EPtrType.eDOES_NOT_OWN == ptr_type)
			{
				GC.SuppressFinalize(this);
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
		{
		}

		/// <summary>
		/// Dispose(true) runs first, then the finalizer is suppressed for this wrapper.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		static NWBase()
		{
		}
	}
}
