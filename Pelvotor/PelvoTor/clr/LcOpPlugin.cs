/*
 * Wraps a native plugin record, reading its type, capability bits, name, version and active flag
 * from fixed offsets in native memory. BeginActive and EndActive are forwarded to native code.
 * Every method first runs nwiRuntimeChecks, and the two forwarding calls also keep the wrapper
 * alive across the native call.
 */
namespace PelvoTor.clr {
using System;
using System.Runtime.InteropServices;

public class LcOpPlugin : LcOpPluginEnum {
	public LcOpPlugin(ValueType init) : base(init) {}

	public static NWBase nwiFactory(ValueType init) {
		return new LcOpPlugin(init);
	}

	unsafe public PluginType GetType() {
		nwiRuntimeChecks(false);
		// The fields are read as 32-bit ints at byte offsets 4 (type), 8 (caps), 12 (name
		// pointer), 16 (version) and 20 (active flag).
		return (PluginType) (*(int *)((byte *) NativePtr + 4));
	}

	unsafe new public Caps GetCapBits() {
		nwiRuntimeChecks(false);
		global::LcOpPluginEnum.Caps returnValue;
		// The int is cast to the native Caps enum first and then to the managed Caps, so the
		// numeric value passes through unchanged.
		returnValue = (global::LcOpPluginEnum.Caps) (*(int *)((byte *) NativePtr + 8));
		
		return (Caps) returnValue;
	}
	unsafe public string GetName() {
		nwiRuntimeChecks(false);
		return Marshal.PtrToStringAnsi((IntPtr)(*(int *)((byte *) NativePtr + 12)));
	}

	unsafe public int GetVersion() {
		nwiRuntimeChecks(false);
		return *(int *)((byte *) NativePtr + 16);
	}
	unsafe public bool IsActive() {
		nwiRuntimeChecks(false);
		// Any nonzero int counts as active.
		return *(int *)((byte *) NativePtr + 20) != 0;
	}

	unsafe public void BeginActive() {
		nwiRuntimeChecks(false);
		NativeMethods.CLR__LcOpPlugin__BeginActive(NativePtr);
		GC.KeepAlive(this);
	}

	unsafe public void EndActive() {
		nwiRuntimeChecks(false);
		NativeMethods.CLR__LcOpPlugin__EndActive(NativePtr);
		GC.KeepAlive(this);
	}

	override public bool Equals(object obj) { return false; }

	override public void nwAssign(object obj) {
	}

	override public object nwCopy() { return null; }

	override public string nwType() { return "LcOpPlugin"; }

	new protected unsafe global::LcOpPlugin *nwiXPtr() {
		return (global::LcOpPlugin *) m_nwi_ptr;
	}

	new protected unsafe global::LcOpPlugin *NativePtr {
		get { return nwiXPtr(); }
	}

	private void DtorDeleting() {
		wrapper_cleanup(false);
	}

	private void DtorComplete() {
		if (NWInit.EPtrType.eDOES_NOT_OWN == m_nwi_ptr_type) { throw new LorravexException("Internal error: !LcOpPlugin should be supressed for eDOES_NOT_OWN"); }
		wrapper_cleanup(true);
	}

	override protected void Dispose(bool set) {
		if (set) {
			try {
				DtorDeleting();
			} finally {
				base.Dispose(true);
			}
		} else {
			try {
				DtorComplete();
			} finally {
				base.Dispose(false);
			}
		}
	}
}

}
