/*
 * Exposes the native unit library to managed code through static calls that set it up and tear it
 * down, convert values, give scale factors between units, and pack a unit with a display format
 * into one integer code. The enums name the linear and angular units and their display formats,
 * and each call passes an enum to the native side as its ordinal. The class can also wrap a native
 * unit object through nwiCreator, though it adds no instance queries of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;

namespace PelvoTor.clr {
public partial class LcOaUnit : NWBase {
 	public LcOaUnit(System.ValueType init) : base(init) { }
	public static NWBase nwiFactory(System.ValueType init) { return new LcOaUnit(init); }

	public static void Initialise() { PelvoTorC.LcOaUnit_Initialise();	}

	public static void Terminate() { PelvoTorC.LcOaUnit_Terminate(); }

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool IsInitialised() {
		// The native result is an integer, and any nonzero value counts as initialised.
		int return_value = PelvoTorC.LcOaUnit_IsInitialised();
		return (return_value!=0) ? true : false;
	}

	/// <summary>
	/// The overload is picked by the enum type: angular pairs go to LcOaUnit_Convert and linear
	/// pairs to LcOaUnit_ConvertLinear, so Convert(1.0, Linear.eFEET, Linear.eINCHES) sends 3 and
	/// 4.
	/// </summary>
	public static double Convert(double v,  Angular from,  Angular to ) {
		return PelvoTorC.LcOaUnit_Convert(v, (int)from, (int)to);
	}

	public static double Convert(double v,  Linear from,  Linear to ) {
		return PelvoTorC.LcOaUnit_ConvertLinear(v, (int)from, (int)to);
	}

	/// <summary>
	/// Gives the native factor between two units without a value, split into angular and linear
	/// overloads the same way as Convert.
	/// </summary>
	public static double ScaleFactor(  Angular from,  Angular to ) {
		return PelvoTorC.LcOaUnit_ScaleFactor((int)from, (int)to);
	}

	public static double ScaleFactor(  Linear from,  Linear to ) {
		return PelvoTorC.LcOaUnit_ScaleFactorLinear((int)from, (int)to);
	}

	/// <summary>
	/// Combines a linear unit and a display format into a single integer code; the packing itself
	/// happens on the native side.
	/// </summary>
	public static int EncodeLinearFormat(  Linear units,  LinearDisplayFormat format) {
		return PelvoTorC.LcOaUnit_EncodeLinearFormat((int)units, (int)format);
	}

	public static int EncodeAngularFormat(  Angular units,  AngularDisplayFormat format) {
		return PelvoTorC.LcOaUnit_EncodeAngularFormat((int)units, (int)format);
	}

	public static int GetMaxFractionalPrecision() {
		return PelvoTorC.LcOaUnit_GetMaxFractionalPrecision();
	}

	public static void SetupNames() { PelvoTorC.LcOaUnit_SetupNames(); }


	public static unsafe LcOaUnit nwiCreator(IntPtr ptr_in, sbyte* ptr_name, NWInit.EPtrType ptr_type, IObjectManager manager) {
		global::LcOaUnit * nTypedPtr = (global::LcOaUnit *)(IntPtr)ptr_in;
		if (nTypedPtr == null)
			return null;
		switch (ptr_type) {
			case NWInit.EPtrType.eDOES_NOT_OWN: break;
			case NWInit.EPtrType.eREF:          break;
			default:                            manager = null; break;
		}
		string typevDesc = "PelvoTor.clr." + PelvoTorC.MarshalString((void*)nTypedPtr, (sbyte*)ptr_name + 2 );
		string typevName = "PelvoTor.clr." + new string( (sbyte*)ptr_name + 2 );
		NWInit initEntry; initEntry.m_nwi_ptr = nTypedPtr; initEntry.m_nwi_ptr_type = ptr_type; initEntry.m_nwi_manager = manager;
		NWBase outObj = FactoryDict.Factory( typevDesc, initEntry );
		if (outObj == null) {
			outObj = FactoryDict.Factory( typevName, initEntry );
			if (outObj == null)
				return null;
		}
		return (LcOaUnit)outObj;
	}

	//=== NWObject overrides ===
	[return: MarshalAs(UnmanagedType.U1)]
 	public override bool Equals(object obj)  { return false; }

 	//=== NWBase overrides ===
 	public override void nwAssign(object obj) { }
 	public override object nwCopy() { return null; }
 	public override string /*NWName*/ nwType() { return "LcOaUnit"; }

	//=== Internal Use ONLY: facilities ===
	public enum ParseStatus {
		ePARSE_NOT_NUMBER,
		ePARSE_NO_UNITS,
		ePARSE_UNITS
	};
	/// <summary>
	/// Members take ordinals 0 to 10 in this order and are sent as those integers, so reordering
	/// them changes which unit the native side receives; eNUM_LINEAR_UNITS, 11, equals the count of
	/// units before it.
	/// </summary>
	public enum Linear {
		eMETRES,
		eCENTIMETRES,
		eMILLIMETRES,
		eFEET,
		eINCHES,
		eYARDS,
		eKILOMETRES,
		eMILES,
		eMICROMETRES,
		eMILS,
		eMICROINCHES,
		eNUM_LINEAR_UNITS
	};
	/// <summary>
	/// eDEGREES is 0 and eRADIANS is 1; eNUM_ANGULAR_UNITS, at 2, is the count.
	/// </summary>
	public enum Angular {eDEGREES, eRADIANS, eNUM_ANGULAR_UNITS };
	public enum LinearDisplayFormat {
		eFORMAT_LINEAR_DECIMAL,
		eFORMAT_FEET_INCHES,
		eFORMAT_FEET_INCHES_FRACTIONS,
		eFORMAT_INCHES_FRACTIONS,
		eFORMAT_YARDS_FEET_INCHES_FRACTIONS,
		eFORMAT_MILES_YARDS_FEET_INCHES_FRACTIONS
	};
	public enum AngularDisplayFormat {
		eFORMAT_ANGULAR_DECIMAL,
		eFORMAT_DEGREES_MINUTES_SECONDS
	};

	protected unsafe global::LcOaUnit *  nwiXPtr() { return (global::LcOaUnit *)m_nwi_ptr; }
	protected unsafe global::LcOaUnit *  NativePtr { get { return nwiXPtr(); } }

	//=== IDisposable ===
	private void IDisposable_protected() {  wrapper_cleanup((false)); }
	private void IDisposable_private() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type)
			throw new LorravexException("Internal error: !LcOaUnit should be supressed for eDOES_NOT_OWN");
		wrapper_cleanup((true));
	}
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool protecting_)
	{ if (protecting_) { try { IDisposable_protected(); } finally { base.Dispose(true); } }
	  else			   { try { IDisposable_private();   } finally { base.Dispose(false); } } }
	//=== End === IDisposable ===
}
}
