/// <summary>
/// 32-byte native C++ value kept opaque, with one int field at offset zero.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct LcOglOGSNonConsolidationStates
{
	private int value;
}
