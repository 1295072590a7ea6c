/*
 * Reads and writes unit preferences held by the native library through static calls: the linear
 * and angular units, their display formats, decimal places, fractional precision and a change id.
 * Getters cast the native integers back to LcOaUnit enums, and setters pass enums down as
 * ordinals, with each unit set together with its format. No method reads through NativePtr, so a
 * wrapper made by nwiCreator adds no state of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor.clr {
	public class LcOaUnitProps : NWBase {
		public LcOaUnitProps(System.ValueType init) : base(init) { }

		public static NWBase nwiFactory(System.ValueType init) { return new LcOaUnitProps(init); }

		/// <summary>
		/// Returns the native change id as a plain integer; what changes it is decided on the
		/// native side.
		/// </summary>
		public static int GetChangeId() {
			return PelvoTorC.LcOaUnitProps_GetChangeId();
		}

		/// <summary>
		/// The cast does not validate the integer, so a value outside the enum, such as 12, comes
		/// back as an unnamed Linear value.
		/// </summary>
		public static LcOaUnit.Linear GetLinearUnitPref() {
			return (LcOaUnit.Linear)PelvoTorC.LcOaUnitProps_GetLinearUnitPref();
		}

		public static LcOaUnit.Angular GetAngularUnitPref() {
			return (LcOaUnit.Angular)PelvoTorC.LcOaUnitProps_GetAngularUnitPref();
		}

		public static int GetDecimalPlacesPref() {
			return PelvoTorC.LcOaUnitProps_GetDecimalPlacesPref();
		}

		public static int GetFractionalPrecisionPref() {
			return PelvoTorC.LcOaUnitProps_GetFractionalPrecisionPref();
		}

		public static LcOaUnit.LinearDisplayFormat GetLinearFormatPref() {
			return (LcOaUnit.LinearDisplayFormat)PelvoTorC.LcOaUnitProps_GetLinearFormatPref();
		}

		public static LcOaUnit.AngularDisplayFormat GetAngularFormatPref() {
			return (LcOaUnit.AngularDisplayFormat)PelvoTorC.LcOaUnitProps_GetAngularFormatPref();
		}

		/// <summary>
		/// Unit and format go down in one call, so neither can be set here without the other.
		/// </summary>
		public static void SetLinearUnits(LcOaUnit.Linear value, LcOaUnit.LinearDisplayFormat format ) {
			PelvoTorC.LcOaUnitProps_SetLinearUnits((int) value, (int) format);
		}

		public static void SetAngularUnits(LcOaUnit.Angular value, LcOaUnit.AngularDisplayFormat format) {
			PelvoTorC.LcOaUnitProps_SetAngularUnits((int) value, (int) format );
		}

		/// <summary>
		/// The integer goes through unchanged; any range limits are left to the native side.
		/// </summary>
		public static void SetDecimalPlacesPref(int value) {
			PelvoTorC.LcOaUnitProps_SetDecimalPlacesPref(value);
		}

		public static void SetFractionalPrecisionPref(int value) {
			PelvoTorC.LcOaUnitProps_SetFractionalPrecisionPref(value);
		}

		public static unsafe LcOaUnitProps nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
			global::LcOaUnitProps* nTypedPtr = (global::LcOaUnitProps*)(IntPtr)ptr_in;
			if (nTypedPtr == null)
				return null;

			switch (ptr_type) {
				case NWInit.EPtrType.eDOES_NOT_OWN: break;
				case NWInit.EPtrType.eREF: break;
				default: manager = null; break;
			}

			// As in the other wrappers, the marshalled name is tried first, and the plain name
			// read from ptr_name past its first two bytes is the fallback.
			string typevDesc = "PelvoTor.clr." + PelvoTorC.MarshalString((void*)nTypedPtr, (sbyte*)ptr_name + 2);
			string typevName = "PelvoTor.clr." + new string((sbyte*)ptr_name + 2);
			NWInit initEntry; initEntry.m_nwi_ptr = nTypedPtr; initEntry.m_nwi_ptr_type = ptr_type; initEntry.m_nwi_manager = manager;
			NWBase outObj = FactoryDict.Factory(typevDesc, initEntry);
			if (outObj == null) {
				outObj = FactoryDict.Factory(typevName, initEntry);
				if (outObj == null)
					return null;
			}
			return (LcOaUnitProps)outObj;
		}

		//=== NWObject overrides ===
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj) { return false; }

		//=== NWBase overrides ===
		public override void nwAssign(object obj) { }
		public override object nwCopy() { return null; }
		public override string /*NWName*/ nwType() { return "LcOaUnitProps"; }

		//=== Internal Use ONLY: facilities ===
		protected unsafe global::LcOaUnitProps *  nwiXPtr() { return (global::LcOaUnitProps *)m_nwi_ptr; }
		protected unsafe global::LcOaUnitProps *  NativePtr { get { return nwiXPtr(); } }

		//=== IDisposable ===
		private void IDisposable_protected() { wrapper_cleanup((false)); }
		private void IDisposable_private() {
			if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
				throw new LorravexException("Internal error: !LcOaUnitProps should be supressed for eDOES_NOT_OWN");
			wrapper_cleanup((true));
		}
		protected override void  Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_)
		{ if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
		  else			   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
		//=== End === IDisposable ===


	} // end class LcOaUnitProps
} // end namespace PelvoTor.clr
